using System;
using System.Threading;

namespace Infrastructure.Threads
{
    /// <summary>
    /// A value made on first use, once, even when several threads ask at the same time. Unlike
    /// <see cref="Lazy{T}"/>, a factory that throws is not remembered: the next read tries again.
    /// </summary>
    public sealed class SafeLazy<T>
    {
        private readonly object gate = new object();
        private Func<T> factory;
        private T value;
        private volatile bool isValueCreated;

        public SafeLazy(Func<T> factory)
        {
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public bool IsValueCreated => isValueCreated;

        public T Value
        {
            get
            {
                if (isValueCreated)
                    return value;

                lock (gate)
                {
                    if (!isValueCreated)
                    {
                        value = factory();
                        isValueCreated = true;
                        factory = null;
                    }

                    return value;
                }
            }
        }
    }

    /// <summary>
    /// A lock taken with <c>using (x.Lock())</c> or <c>using (await x.LockAsync())</c>; usable from
    /// async code, where <c>lock</c> is not. It is not reentrant.
    /// </summary>
    public sealed class DisposableLock
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public IDisposable Lock()
        {
            semaphore.Wait();
            return new Releaser(semaphore);
        }

        public async System.Threading.Tasks.Task<IDisposable> LockAsync(CancellationToken cancellationToken = default)
        {
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            return new Releaser(semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private SemaphoreSlim semaphore;

            public Releaser(SemaphoreSlim semaphore) => this.semaphore = semaphore;

            public void Dispose() => Interlocked.Exchange(ref semaphore, null)?.Release();
        }
    }
}
