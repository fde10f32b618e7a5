// Stands in for H.Pipes.PipeServer<T> (H.Pipes, which no registry serves here): a named-pipe
// server over System.IO.Pipes that accepts any number of clients and exchanges typed messages.
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    public sealed class PipeServer<T> : IAsyncDisposable
    {
        private readonly IFormatter formatter;
        private readonly List<PipeConnection<T>> connections = new List<PipeConnection<T>>();
        private CancellationTokenSource listenCancellation;
        private Task listenTask;

        public PipeServer(string pipeName, IFormatter formatter = null)
        {
            PipeName = pipeName;
            this.formatter = formatter ?? new MessagePackFormatter();
        }

        public string PipeName { get; }

        public bool IsStarted => listenTask != null;

        public IReadOnlyCollection<PipeConnection<T>> ConnectedClients
        {
            get { lock (connections) return connections.ToList(); }
        }

        public event EventHandler<ConnectionEventArgs<T>> ClientConnected;

        public event EventHandler<ConnectionEventArgs<T>> ClientDisconnected;

        public event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        public event EventHandler<ExceptionEventArgs> ExceptionOccurred;

        /// <summary>
        /// Creates the first pipe instance before returning, so a pipe name that is in use fails here
        /// (IOException); clients are then accepted in the background until StopAsync.
        /// </summary>
        public Task StartAsync(CancellationToken cancellationToken = default)
        {
            if (IsStarted) throw new InvalidOperationException("Server already started");
            cancellationToken.ThrowIfCancellationRequested();

            var first = CreateServerStream();
            listenCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            listenTask = Task.Run(() => ListenAsync(first, listenCancellation.Token));
            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken = default)
        {
            if (!IsStarted) return;

            listenCancellation.Cancel();
            try { await listenTask.ConfigureAwait(false); } catch (OperationCanceledException) { }
            listenTask = null;
            listenCancellation.Dispose();
            listenCancellation = null;

            foreach (var connection in ConnectedClients)
            {
                await connection.DisposeAsync().ConfigureAwait(false);
            }
            lock (connections) connections.Clear();
        }

        public async Task WriteAsync(T value, CancellationToken cancellationToken = default)
        {
            foreach (var connection in ConnectedClients.Where(c => c.IsConnected))
            {
                await connection.WriteAsync(value, cancellationToken).ConfigureAwait(false);
            }
        }

        private NamedPipeServerStream CreateServerStream()
        {
            return new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        private async Task ListenAsync(NamedPipeServerStream next, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await next.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    await next.DisposeAsync().ConfigureAwait(false);
                    return;
                }
                catch (Exception ex)
                {
                    await next.DisposeAsync().ConfigureAwait(false);
                    ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(ex));
                    next = CreateServerStream();
                    continue;
                }

                var connection = new PipeConnection<T>(PipeName, next, formatter);
                connection.MessageReceived += (sender, args) => MessageReceived?.Invoke(this, args);
                connection.ExceptionOccurred += (sender, args) => ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(args.Exception));
                connection.Disconnected += (sender, args) =>
                {
                    lock (connections) connections.Remove(connection);
                    ClientDisconnected?.Invoke(this, args);
                };
                lock (connections) connections.Add(connection);
                ClientConnected?.Invoke(this, new ConnectionEventArgs<T>(connection));
                connection.Start();

                next = CreateServerStream();
            }
            await next.DisposeAsync().ConfigureAwait(false);
        }

        public async ValueTask DisposeAsync()
        {
            await StopAsync().ConfigureAwait(false);
        }
    }
}
