// Stands in for System.ServiceModel.NetNamedPipe's NetNamedPipeBinding (the package is not served):
// a binding whose requests go over a local named pipe, each message binary-encoded and sent with
// its length in front; the reply comes back the same way.
using System.ServiceModel.Channels;

namespace System.ServiceModel
{
    public class NetNamedPipeBinding : Binding
    {
        public override string Scheme => NamedPipeTransportBindingElement.UriScheme;

        public override BindingElementCollection CreateBindingElements()
        {
            return new BindingElementCollection
            {
                new BinaryMessageEncodingBindingElement(),
                new NamedPipeTransportBindingElement()
            };
        }
    }
}
