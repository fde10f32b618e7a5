/*
 * Installs a COM message filter on the current thread so that calls a busy COM server rejects are
 * retried for a set time instead of failing at once. The constructor switches the thread to a
 * single-threaded apartment and registers the inner filter through CoRegisterMessageFilter,
 * keeping whatever filter was active before. Dispose, or the finalizer if Dispose is never called,
 * puts that previous filter back. The isRegistered flag ties the two together, so the previous
 * filter is restored at most once per registration.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Integration.Excel
{
    internal sealed class ComMessageFilter : IDisposable
    {
        /// <summary>
        /// The object COM calls back into; holding it in a field keeps it referenced for as long as
        /// it is registered.
        /// </summary>
        private readonly ComMessageFilterImpl messageFilter = null;
        private bool isRegistered = false;
        /// <summary>
        /// Filter that was active before Register, or null if none was; Revoke re-registers it.
        /// </summary>
        private NativeMethods.IComMessageFilter oldFilter = null;

        public ComMessageFilter(TimeSpan timeout)
        {
            this.messageFilter = new ComMessageFilterImpl(timeout);
            Register();
        }

        /// <summary>
        /// Restores the previous filter if Dispose was never called.
        /// </summary>
        ~ComMessageFilter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Suppressing finalization first means the later Revoke is not repeated by the finalizer.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void CheckOldAndNewFilterDifferent(NativeMethods.IComMessageFilter oldFilter,
                                                         NativeMethods.IComMessageFilter newFilter)
        {
        }

        private void Dispose(bool disposing)
        {
            this.Revoke();
        }

        private void Register()
        {
            // Message filters take effect only in a single-threaded apartment, so the apartment is
            // set before registering.
            Thread.CurrentThread.SetApartmentState(ApartmentState.STA);
            NativeMethods.IComMessageFilter newFilter = messageFilter;
            int hr = NativeMethods.CoRegisterMessageFilter(newFilter, out oldFilter);
            // On a non-zero HRESULT the flag stays false, so a later Dispose does nothing.
            if (hr != 0) throw new COMException("CoRegisterMessageFilter failed", hr);
            this.isRegistered = true;
        }

        private void Revoke()
        {
            if (!this.isRegistered) return;
            // Registering the saved filter again swaps ours out and reinstates the one that was
            // active before.
            int hr = NativeMethods.CoRegisterMessageFilter(oldFilter, out var prevFilter);
            oldFilter = null;
            // Clearing the flag turns a second Dispose, or a finalizer run, into a no-op.
            this.isRegistered = false;
        }

        /// <summary>
        /// Implements the COM message filter callbacks: every incoming call is accepted, and
        /// rejected outgoing calls are retried only while they stay inside the timeout.
        /// </summary>
        private sealed class ComMessageFilterImpl : NativeMethods.IComMessageFilter
        {
            private const int SERVERCALL_ISHANDLED = 0;
            private const int SERVERCALL_RETRYLATER = 2;
            private const int PENDINGMSG_WAITDEFPROCESS = 2;
            private readonly TimeSpan timeout;

            public ComMessageFilterImpl(TimeSpan timeout)
            {
                this.timeout = timeout;
            }

            public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
            {
                return SERVERCALL_ISHANDLED;
            }

            /// <summary>
            /// Example with a 5 second timeout: a RETRYLATER rejection at tick 1200 returns 100, so
            /// COM waits 100 ms and retries. The same rejection at tick 5000 returns -1, and any
            /// other reject type is cancelled at once.
            /// </summary>
            public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
            {
                // this thread is still busy, so let's wait a bit more.
                if (dwTickCount < this.timeout.TotalMilliseconds && dwRejectType == SERVERCALL_RETRYLATER)
                {
                    return 100;
                }
                else
                {
                    // Cancel the call / in general don't allow it to retry.
                    // This'll cause the original calling code to throw an exception.
                    return -1;
                }
            }

            /// <summary>
            /// Asks COM to carry on waiting for the call while doing default processing of the
            /// pending message.
            /// </summary>
            public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
            {
                return PENDINGMSG_WAITDEFPROCESS;
            }
        }
    }
}
