// Stands in for the server side of WCF over named pipes (System.ServiceModel's ServiceHost; no
// registry here serves a service host for .NET): it answers the requests that
// NetNamedPipeBinding's client channel sends. Each endpoint listens on the pipe its net.pipe
// address names; a request (binary-encoded message, its length in front) is answered by calling
// the contract's operation on the one service instance, named by the message's action, with
// the parameters read from the body, and the reply carries the result and the out parameters.
// An exception in the operation goes back as a fault.
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace System.ServiceModel
{
    public class ServiceHost : IDisposable
    {
        private const string DefaultNamespace = "http://tempuri.org/";
        private readonly object singletonInstance;
        private readonly Uri[] baseAddresses;
        private readonly List<(Type Contract, Binding Binding, Uri Address)> endpoints = new List<(Type, Binding, Uri)>();
        private readonly CancellationTokenSource closing = new CancellationTokenSource();
        private readonly List<Task> listeners = new List<Task>();

        public ServiceHost(object singletonInstance, params Uri[] baseAddresses)
        {
            this.singletonInstance = singletonInstance ?? throw new ArgumentNullException(nameof(singletonInstance));
            this.baseAddresses = baseAddresses;
        }

        public void AddServiceEndpoint(Type implementedContract, Binding binding, string address)
        {
            var baseAddress = baseAddresses.FirstOrDefault(a => a.Scheme == binding.Scheme);
            var uri = baseAddress == null ? new Uri(address) : new Uri(baseAddress.ToString().TrimEnd('/') + "/" + address);
            endpoints.Add((implementedContract, binding, uri));
        }

        public void Open()
        {
            foreach (var endpoint in endpoints)
            {
                var encoder = (endpoint.Binding.CreateBindingElements().Find<MessageEncodingBindingElement>() ?? new BinaryMessageEncodingBindingElement())
                    .CreateMessageEncoderFactory().Encoder;
                var pipeName = NamedPipeTransportBindingElement.PipeNameOf(endpoint.Address);
                listeners.Add(Task.Run(() => ListenAsync(pipeName, endpoint.Contract, encoder, closing.Token)));
            }
        }

        public void Close()
        {
            closing.Cancel();
            try
            {
                Task.WaitAll(listeners.ToArray());
            }
            catch (AggregateException e) when (e.InnerExceptions.All(i => i is OperationCanceledException))
            {
            }
        }

        public void Dispose() => Close();

        private async Task ListenAsync(string pipeName, Type contract, MessageEncoder encoder, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                using var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await pipe.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                    var length = BitConverter.ToInt32(await ReadExactlyAsync(pipe, 4, cancellationToken).ConfigureAwait(false), 0);
                    var request = encoder.ReadMessage(new ArraySegment<byte>(await ReadExactlyAsync(pipe, length, cancellationToken).ConfigureAwait(false)), BufferManager.CreateBufferManager(0, int.MaxValue));
                    var reply = Dispatch(contract, request);
                    var frame = encoder.WriteMessage(reply, int.MaxValue, BufferManager.CreateBufferManager(0, int.MaxValue));
                    await pipe.WriteAsync(BitConverter.GetBytes(frame.Count), cancellationToken).ConfigureAwait(false);
                    await pipe.WriteAsync(frame.AsMemory(), cancellationToken).ConfigureAwait(false);
                    await pipe.FlushAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                catch (IOException)
                {
                    // The client went away before the exchange was done; wait for the next one.
                }
            }
        }

        private Message Dispatch(Type contract, Message request)
        {
            var action = request.Headers.Action;
            var operation = contract.GetMethods().FirstOrDefault(m => action == DefaultNamespace + contract.Name + "/" + m.Name);
            if (operation == null)
            {
                return Fault(request, new ActionNotSupportedException($"The contract {contract.Name} has no operation for the action {action}."));
            }

            var parameters = operation.GetParameters();
            var arguments = new object[parameters.Length];
            using (var body = request.GetReaderAtBodyContents())
            {
                body.ReadStartElement(operation.Name, DefaultNamespace);
                foreach (var parameter in parameters.Where(p => !p.IsOut))
                {
                    arguments[parameter.Position] = new DataContractSerializer(parameter.ParameterType, parameter.Name, DefaultNamespace).ReadObject(body, false);
                }
            }

            object result;
            try
            {
                result = operation.Invoke(singletonInstance, arguments);
            }
            catch (TargetInvocationException e)
            {
                return Fault(request, e.InnerException);
            }

            var reply = Message.CreateMessage(request.Version, action + "Response", new OperationReplyWriter(operation, result, arguments));
            reply.Headers.RelatesTo = request.Headers.MessageId;
            return reply;
        }

        private static Message Fault(Message request, Exception exception)
        {
            var reply = Message.CreateMessage(request.Version, new FaultCode("Receiver"), exception.Message, "http://www.w3.org/2005/08/addressing/soap/fault");
            reply.Headers.RelatesTo = request.Headers.MessageId;
            return reply;
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count, CancellationToken cancellationToken)
        {
            var buffer = new byte[count];
            await stream.ReadExactlyAsync(buffer, cancellationToken).ConfigureAwait(false);
            return buffer;
        }

        private sealed class OperationReplyWriter : BodyWriter
        {
            private readonly MethodInfo operation;
            private readonly object result;
            private readonly object[] arguments;

            public OperationReplyWriter(MethodInfo operation, object result, object[] arguments) : base(true)
            {
                this.operation = operation;
                this.result = result;
                this.arguments = arguments;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(operation.Name + "Response", DefaultNamespace);
                if (operation.ReturnType != typeof(void))
                {
                    new DataContractSerializer(operation.ReturnType, operation.Name + "Result", DefaultNamespace).WriteObject(writer, result);
                }

                foreach (var parameter in operation.GetParameters().Where(p => p.IsOut || p.ParameterType.IsByRef))
                {
                    new DataContractSerializer(parameter.ParameterType.GetElementType(), parameter.Name, DefaultNamespace).WriteObject(writer, arguments[parameter.Position]);
                }

                writer.WriteEndElement();
            }
        }
    }
}
