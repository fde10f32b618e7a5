using System;
using System.Windows.Threading;
using Frontend.Infrastructure;

namespace Frontend.WPF.Utils {
    /// <summary>
    /// Runs an action on the client application's UI thread and waits for it to finish.
    /// </summary>
    public class UiThreadMarshaller : IUiThreadMarshaller {
        public void MarshallMethod(Action action, DispatcherPriority priority = DispatcherPriority.Send) {
            GaltenixClient.Current.Dispatcher.Invoke(action, priority);
        }
    }
}
