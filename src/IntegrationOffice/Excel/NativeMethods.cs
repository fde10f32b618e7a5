/*
 * Declares the native ole32 entry point that installs a per-thread COM message filter, and the
 * managed form of the COM message-filter interface that such a filter must implement.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Integration.Excel
{
    internal static class NativeMethods
    {
        #region IOleMessageFilter

        /// <summary>
        /// Returns the raw HRESULT and hands back the previously installed filter through
        /// oldFilter.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        internal static extern int CoRegisterMessageFilter([In] IComMessageFilter newFilter,
                                                          out IComMessageFilter oldFilter);

        /// <summary>
        /// The GUID and the IUnknown-based layout must match the native interface, so the methods
        /// below must stay in this order.
        /// </summary>
        [ComImport]
        [Guid("00000016-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IComMessageFilter
        {
            /// <summary>
            /// PreserveSig returns the int straight to the caller instead of turning it into an
            /// exception.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int HandleInComingCall(
              [In] int dwCallType,
              [In] IntPtr hTaskCaller,
              [In] int dwTickCount,
              [In] IntPtr lpInterfaceInfo);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int RetryRejectedCall(
              [In] IntPtr hTaskCallee,
              [In] int dwTickCount,
              [In] int dwRejectType);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int MessagePending(
              [In] IntPtr hTaskCallee,
              [In] int dwTickCount,
              [In] int dwPendingType);
        }

        #endregion
    }
}
