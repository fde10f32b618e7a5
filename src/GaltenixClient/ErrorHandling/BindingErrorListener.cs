/*
 * Forwards WPF data-binding errors to subscribers. The constructor sets the data-binding trace
 * source to Error level and attaches an ExceptionTraceListener, and ErrorCaught handlers are added
 * to and removed from that listener's TraceCaught directly. Dispose detaches the listener from the
 * source before disposing it.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;

namespace Galtenix.Client.ErrorHandling
{
    internal sealed class BindingErrorListener : IDisposable
    {
        static BindingErrorListener()
        {
            // Runs once per type, before the first instance attaches its listener.
            PresentationTraceSources.Refresh();
        }

        public event Action<string> ErrorCaught
        {
            add { traceListener.TraceCaught += value; }
            remove { traceListener.TraceCaught -= value; }
        }

        private readonly ExceptionTraceListener traceListener;


        public BindingErrorListener()
        {
            traceListener = new ExceptionTraceListener();

            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Error;
            PresentationTraceSources.DataBindingSource.Listeners.Add(traceListener);
        }

        public void Dispose()
        {
            PresentationTraceSources.DataBindingSource.Listeners.Remove(traceListener);
            traceListener.Dispose();
        }
    }
}
