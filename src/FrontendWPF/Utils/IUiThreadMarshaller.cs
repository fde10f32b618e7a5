/*
 * Contract for running an action on the UI thread, defaulting to Send priority.
 */
using System;
using System.Windows.Threading;

namespace Frontend.WPF.Utils {
    public interface IUiThreadMarshaller {
        void MarshallMethod(Action action, DispatcherPriority priority = DispatcherPriority.Send);
    }
}
