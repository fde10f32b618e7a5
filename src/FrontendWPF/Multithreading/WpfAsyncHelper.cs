/*
 * Runs a background job on the thread pool and then a UI follow-up on a dispatcher, allowing one
 * job at a time. Calls made while busy are not queued: only the latest parameter is kept and
 * started after the current job's UI step. Ready marks whether a job is in flight and raises
 * Changed whenever it is set.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Frontend.WPF.Multithreading {
    public static class WpfAsyncHelper {
        public static WpfAsyncHelper<TParam> Create<TParam>(Action<TParam> asyncTask, Action uiTask, Dispatcher dispatcher = null) where TParam : class {
            return new WpfAsyncHelper<TParam>(asyncTask, uiTask, dispatcher ?? Dispatcher.CurrentDispatcher);
        }
    }

    public class WpfAsyncHelper<TParam> where TParam : class {
        private readonly Action<TParam> asyncTask;
        private readonly Action uiTask;
        private readonly Dispatcher dispatcher;
        private bool ready;
        private TParam next;

        internal WpfAsyncHelper(Action<TParam> asyncTask, Action uiTask, Dispatcher dispatcher) {
            Changed += () => { };

            this.asyncTask = asyncTask;
            this.uiTask = uiTask;
            this.dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
            Ready = true;
        }

        public event Action Changed;

        public bool Ready {
            get => ready;
            set {
                ready = value;
                // Changed is raised through the dispatcher of whichever thread sets Ready, not
                // necessarily the stored one.
                Dispatcher.CurrentDispatcher.Invoke(() => Changed?.Invoke());
            }
        }

        /// <summary>
        /// Example: Run(a) starts a; Run(b) then Run(c) during a leave next = c, so after a's
        /// uiTask the helper runs c and b is dropped. A null param does nothing.
        /// </summary>
        public void Run(TParam param) {
            if (param is null) {
                return;
            }

            if (!Ready) {
                next = param;
                return;
            }

            next = null;
            Ready = false;

            Task.Factory.StartNew(() => asyncTask(param))
                .ContinueWith(DoDispatch, TaskContinuationOptions.NotOnCanceled);
        }

        private void DoDispatch(Task task) {
            // Nothing runs once the dispatcher is shutting down, so Ready stays false.
            if (task.IsCanceled || dispatcher.HasShutdownStarted) {
                return;
            }

            try {
                dispatcher.Invoke(() => {
                    Ready = true;
                    if (task.IsFaulted) {
                        // A faulted job skips uiTask; its exception is rethrown in a later
                        // dispatcher callback so it surfaces on the UI thread.
                        dispatcher.BeginInvoke(new Action(() => throw task.Exception));
                    } else {
                        uiTask();
                    }
                    // Starts the parameter saved while busy; when none was saved, next is null and
                    // Run returns immediately.
                    Run(next);
                });
            } catch (TaskCanceledException) { }
        }
    }
}
