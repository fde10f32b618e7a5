// Stands in for the named-pipe transport of System.ServiceModel.NetNamedPipe (not served).
// A net.pipe address names the pipe by its path: net.pipe://localhost/galteNix/ArchiCAD/SelectingObjects
// is the pipe "galteNix.ArchiCAD.SelectingObjects" on this machine. A request is the binary-encoded
// message with its length (4 bytes, little endian) in front; the reply comes back the same way.
// When nothing listens on the pipe the request fails with EndpointNotFoundException.
using System.IO;
using System.IO.Pipes;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;

namespace System.ServiceModel.Channels
{
    public sealed class NamedPipeTransportBindingElement : TransportBindingElement
    {
        public const string UriScheme = "net.pipe";

        public NamedPipeTransportBindingElement()
        {
        }

        private NamedPipeTransportBindingElement(NamedPipeTransportBindingElement other) : base(other)
        {
        }

        public override string Scheme => UriScheme;

        public override BindingElement Clone() => new NamedPipeTransportBindingElement(this);

        public override bool CanBuildChannelFactory<TChannel>(BindingContext context) => typeof(TChannel) == typeof(IRequestChannel);

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (!CanBuildChannelFactory<TChannel>(context))
            {
                throw new ArgumentException("The named-pipe transport makes request channels only.", nameof(TChannel));
            }

            var encoding = context.BindingParameters.Find<MessageEncodingBindingElement>() ?? new BinaryMessageEncodingBindingElement();
            return (IChannelFactory<TChannel>)(object)new NamedPipeChannelFactory(context.Binding, encoding.CreateMessageEncoderFactory().Encoder, MaxReceivedMessageSize);
        }

        /// <summary>The pipe a net.pipe address names: its path, segments joined by dots.</summary>
        public static string PipeNameOf(Uri address) => address.AbsolutePath.Trim('/').Replace('/', '.');
    }

    internal sealed class NamedPipeChannelFactory : ChannelFactoryBase<IRequestChannel>
    {
        private readonly MessageEncoder encoder;
        private readonly long maxReceivedMessageSize;

        public NamedPipeChannelFactory(IDefaultCommunicationTimeouts timeouts, MessageEncoder encoder, long maxReceivedMessageSize) : base(timeouts)
        {
            this.encoder = encoder;
            this.maxReceivedMessageSize = maxReceivedMessageSize;
        }

        public override T GetProperty<T>() => typeof(T) == typeof(MessageVersion) ? (T)(object)encoder.MessageVersion : base.GetProperty<T>();

        protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via) => new NamedPipeRequestChannel(this, encoder, maxReceivedMessageSize, address, via ?? address.Uri);

        protected override void OnOpen(TimeSpan timeout)
        {
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => Task.CompletedTask.AsApm(callback, state);

        protected override void OnEndOpen(IAsyncResult result) => ((Task)result).GetAwaiter().GetResult();
    }

    internal sealed class NamedPipeRequestChannel : ChannelBase, IRequestChannel
    {
        private readonly MessageEncoder encoder;
        private readonly long maxReceivedMessageSize;

        public NamedPipeRequestChannel(ChannelManagerBase manager, MessageEncoder encoder, long maxReceivedMessageSize, EndpointAddress remoteAddress, Uri via) : base(manager)
        {
            this.encoder = encoder;
            this.maxReceivedMessageSize = maxReceivedMessageSize;
            RemoteAddress = remoteAddress;
            Via = via;
        }

        public EndpointAddress RemoteAddress { get; }

        public Uri Via { get; }

        public Message Request(Message message) => Request(message, DefaultSendTimeout);

        public Message Request(Message message, TimeSpan timeout) => RequestAsync(message, timeout).GetAwaiter().GetResult();

        public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state) => BeginRequest(message, DefaultSendTimeout, callback, state);

        public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state) => RequestAsync(message, timeout).AsApm(callback, state);

        public Message EndRequest(IAsyncResult result) => ((Task<Message>)result).GetAwaiter().GetResult();

        private async Task<Message> RequestAsync(Message message, TimeSpan timeout)
        {
            using var cancellation = new CancellationTokenSource(timeout);
            using var pipe = new NamedPipeClientStream(".", NamedPipeTransportBindingElement.PipeNameOf(Via), PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                await pipe.ConnectAsync(cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception e) when (e is OperationCanceledException || e is TimeoutException || e is IOException)
            {
                throw new EndpointNotFoundException($"There was no endpoint listening at {Via}.", e);
            }

            RemoteAddress.ApplyTo(message);
            try
            {
                var request = encoder.WriteMessage(message, int.MaxValue, BufferManager.CreateBufferManager(0, int.MaxValue));
                await WriteFrameAsync(pipe, request, cancellation.Token).ConfigureAwait(false);
                var reply = await ReadFrameAsync(pipe, cancellation.Token).ConfigureAwait(false);
                return encoder.ReadMessage(new ArraySegment<byte>(reply), BufferManager.CreateBufferManager(0, int.MaxValue));
            }
            catch (OperationCanceledException e)
            {
                throw new TimeoutException($"The request to {Via} did not complete within {timeout}.", e);
            }
            catch (IOException e)
            {
                throw new CommunicationException($"The pipe to {Via} was closed.", e);
            }
        }

        private static async Task WriteFrameAsync(Stream stream, ArraySegment<byte> frame, CancellationToken cancellationToken)
        {
            await stream.WriteAsync(BitConverter.GetBytes(frame.Count), cancellationToken).ConfigureAwait(false);
            await stream.WriteAsync(frame.AsMemory(), cancellationToken).ConfigureAwait(false);
            await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
        }

        private async Task<byte[]> ReadFrameAsync(Stream stream, CancellationToken cancellationToken)
        {
            var length = BitConverter.ToInt32(await ReadExactlyAsync(stream, 4, cancellationToken).ConfigureAwait(false), 0);
            if (length < 0 || length > maxReceivedMessageSize)
            {
                throw new QuotaExceededException($"The reply from {Via} is larger than {maxReceivedMessageSize} bytes.");
            }

            return await ReadExactlyAsync(stream, length, cancellationToken).ConfigureAwait(false);
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count, CancellationToken cancellationToken)
        {
            var buffer = new byte[count];
            await stream.ReadExactlyAsync(buffer, cancellationToken).ConfigureAwait(false);
            return buffer;
        }

        protected override void OnAbort()
        {
        }

        protected override void OnClose(TimeSpan timeout)
        {
        }

        protected override void OnOpen(TimeSpan timeout)
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => Task.CompletedTask.AsApm(callback, state);

        protected override void OnEndClose(IAsyncResult result) => ((Task)result).GetAwaiter().GetResult();

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => Task.CompletedTask.AsApm(callback, state);

        protected override void OnEndOpen(IAsyncResult result) => ((Task)result).GetAwaiter().GetResult();
    }

    internal static class TaskApmExtensions
    {
        /// <summary>The task as a Begin/End pair's IAsyncResult: the callback runs when it completes.</summary>
        public static IAsyncResult AsApm(this Task task, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource(state);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted) source.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled) source.TrySetCanceled();
                else source.TrySetResult();
                callback?.Invoke(source.Task);
            }, TaskScheduler.Default);
            return source.Task;
        }

        public static IAsyncResult AsApm<T>(this Task<T> task, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<T>(state);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted) source.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled) source.TrySetCanceled();
                else source.TrySetResult(t.Result);
                callback?.Invoke(source.Task);
            }, TaskScheduler.Default);
            return source.Task;
        }
    }
}
