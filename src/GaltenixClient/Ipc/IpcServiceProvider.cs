using System.Diagnostics;
using Desktop.Common.Wcf;
using Frontend.Infrastructure.Events;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Client.Ipc
{
    /// <summary>
    /// What the running client does for a request that came over its pipe: an action URI is
    /// published as <see cref="UriActivationEvent"/>, and the handlers' verdict goes back to the caller.
    /// </summary>
    public sealed class IpcServiceProvider
    {
        private static IpcServiceProvider serviceInstance;

        private IpcServiceProvider()
        {
        }

        public static IpcServiceProvider GetInstance()
        {
            return serviceInstance ?? (serviceInstance = new IpcServiceProvider());
        }

        public ModelToDbCallResult LaunchUri(string actionUri)
        {
            var uriEvent = new UriActivationEvent { Uri = actionUri };
            // Handlers set the error text and the parse flag while the event is published.
            GlobalMessenger.PublishSynchronously(uriEvent);
            return new ModelToDbCallResult { ErrMsg = uriEvent.ErrorMsg, IsSuccessful = uriEvent.UriParsedOk, ProcessId = Process.GetCurrentProcess().Id };
        }
    }
}
