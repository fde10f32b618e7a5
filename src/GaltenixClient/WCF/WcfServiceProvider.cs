/*
 * Serves a WCF call that publishes a URI activation event to the client. It returns the event's
 * parse outcome and error message along with this process's id.
 */
using Desktop.Common.Wcf;
using Frontend.Infrastructure.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using System.Diagnostics;
using System.ServiceModel;

namespace Galtenix.Client.WCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class WcfServiceProvider : IModelToDbWcfProxy
    {
        private static WcfServiceProvider serviceInstance;

        private WcfServiceProvider()
        {
        }

        public static WcfServiceProvider GetInstance()
        {
            // Created on the first call; every later call returns that same instance.
            return serviceInstance ?? (serviceInstance = new WcfServiceProvider());
        }

        public ModelToDbCallResult LaunchUri(string actionUri)
        {
            var uriEvent = new UriActivationEvent { Uri = actionUri };
            GlobalMessenger.Publish(uriEvent);
            // Results are read right after Publish returns, so only values subscribers have set on
            // the event by then are reported.
            return new ModelToDbCallResult { ErrMsg = uriEvent.ErrorMsg, IsSuccessful = uriEvent.UriParsedOk, ProcessId = Process.GetCurrentProcess().Id };
        }
    }
}
