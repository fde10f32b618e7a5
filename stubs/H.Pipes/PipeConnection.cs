// Stands in for H.Pipes.PipeConnection<T> (H.Pipes, which no registry serves here): one connected
// pipe that reads and writes length-prefixed messages through a formatter.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    public sealed class PipeConnection<T> : IAsyncDisposable
    {
        private readonly PipeStream stream;
        private readonly IFormatter formatter;
        private readonly SemaphoreSlim writeLock = new SemaphoreSlim(1, 1);
        private CancellationTokenSource readCancellation;
        private Task readTask;

        internal PipeConnection(string pipeName, PipeStream stream, IFormatter formatter)
        {
            PipeName = pipeName;
            this.stream = stream;
            this.formatter = formatter;
        }

        public string PipeName { get; }

        public bool IsConnected => stream.IsConnected;

        public event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        public event EventHandler<ConnectionEventArgs<T>> Disconnected;

        public event EventHandler<ConnectionExceptionEventArgs<T>> ExceptionOccurred;

        internal void Start()
        {
            readCancellation = new CancellationTokenSource();
            readTask = Task.Run(() => ReadLoopAsync(readCancellation.Token));
        }

        public async Task WriteAsync(T value, CancellationToken cancellationToken = default)
        {
            var payload = formatter.Serialize(value) ?? Array.Empty<byte>();
            var header = BitConverter.GetBytes(payload.Length);
            if (!BitConverter.IsLittleEndian) Array.Reverse(header);

            await writeLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await stream.WriteAsync(header, cancellationToken).ConfigureAwait(false);
                await stream.WriteAsync(payload, cancellationToken).ConfigureAwait(false);
                await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                writeLock.Release();
            }
        }

        private async Task ReadLoopAsync(CancellationToken cancellationToken)
        {
            try
            {
                var header = new byte[4];
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (!await ReadExactlyAsync(header, cancellationToken).ConfigureAwait(false)) break;
                    if (!BitConverter.IsLittleEndian) Array.Reverse(header);
                    var length = BitConverter.ToInt32(header, 0);
                    var payload = new byte[length];
                    if (length > 0 && !await ReadExactlyAsync(payload, cancellationToken).ConfigureAwait(false)) break;

                    try
                    {
                        var message = formatter.Deserialize<T>(payload);
                        MessageReceived?.Invoke(this, new ConnectionMessageEventArgs<T>(this, message));
                    }
                    catch (Exception ex)
                    {
                        ExceptionOccurred?.Invoke(this, new ConnectionExceptionEventArgs<T>(this, ex));
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (IOException ex)
            {
                ExceptionOccurred?.Invoke(this, new ConnectionExceptionEventArgs<T>(this, ex));
            }
            catch (ObjectDisposedException)
            {
            }

            Disconnected?.Invoke(this, new ConnectionEventArgs<T>(this));
        }

        private async Task<bool> ReadExactlyAsync(byte[] buffer, CancellationToken cancellationToken)
        {
            var offset = 0;
            while (offset < buffer.Length)
            {
                var read = await stream.ReadAsync(buffer.AsMemory(offset), cancellationToken).ConfigureAwait(false);
                if (read == 0) return false;
                offset += read;
            }
            return true;
        }

        public async ValueTask DisposeAsync()
        {
            readCancellation?.Cancel();
            await stream.DisposeAsync().ConfigureAwait(false);
            if (readTask != null)
            {
                try { await readTask.ConfigureAwait(false); } catch (Exception) { }
            }
            readCancellation?.Dispose();
        }
    }
}
