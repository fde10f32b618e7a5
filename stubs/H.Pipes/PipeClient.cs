// Stands in for H.Pipes.PipeClient<T> (H.Pipes, which no registry serves here): connects to a
// PipeServer<T> over System.IO.Pipes and exchanges typed messages with it.
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    public sealed class PipeClient<T> : IAsyncDisposable
    {
        private readonly IFormatter formatter;
        private PipeConnection<T> connection;

        public PipeClient(string pipeName, string serverName = ".", TimeSpan? reconnectionInterval = null, IFormatter formatter = null)
        {
            PipeName = pipeName;
            ServerName = serverName;
            this.formatter = formatter ?? new MessagePackFormatter();
        }

        public string PipeName { get; }

        public string ServerName { get; }

        public bool IsConnected => connection?.IsConnected == true;

        public event EventHandler<ConnectionEventArgs<T>> Connected;

        public event EventHandler<ConnectionEventArgs<T>> Disconnected;

        public event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        public event EventHandler<ExceptionEventArgs> ExceptionOccurred;

        public async Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            if (IsConnected) return;

            var stream = new NamedPipeClientStream(ServerName, PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                await stream.ConnectAsync(cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                await stream.DisposeAsync().ConfigureAwait(false);
                throw;
            }

            connection = new PipeConnection<T>(PipeName, stream, formatter);
            connection.MessageReceived += (sender, args) => MessageReceived?.Invoke(this, args);
            connection.ExceptionOccurred += (sender, args) => ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(args.Exception));
            connection.Disconnected += (sender, args) => Disconnected?.Invoke(this, args);
            connection.Start();
            Connected?.Invoke(this, new ConnectionEventArgs<T>(connection));
        }

        public async Task WriteAsync(T value, CancellationToken cancellationToken = default)
        {
            if (!IsConnected)
            {
                await ConnectAsync(cancellationToken).ConfigureAwait(false);
            }
            await connection.WriteAsync(value, cancellationToken).ConfigureAwait(false);
        }

        public async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            if (connection == null) return;
            await connection.DisposeAsync().ConfigureAwait(false);
            connection = null;
        }

        public async ValueTask DisposeAsync()
        {
            await DisconnectAsync().ConfigureAwait(false);
        }
    }
}
