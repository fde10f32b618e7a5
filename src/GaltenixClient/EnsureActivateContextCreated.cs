using System;
using System.Runtime.InteropServices;

namespace Galtenix.Client
{
    /// <summary>
    /// Activates, for the lifetime of the object, a Win32 activation context with version 6 of the
    /// common controls, so that the legacy (VO, WinForms) windows are drawn with the Windows theme.
    /// The context is the one Windows ships in shell32.dll (manifest resource 124) and is created
    /// once for the process.
    /// </summary>
    public sealed class EnsureActivateContextCreated : IDisposable
    {
        private const int ActCtxFlagResourceNameValid = 0x008;
        private const int ThemesManifestResourceId = 124;

        private static readonly object CreationLock = new object();
        private static IntPtr activationContext = new IntPtr(-1);
        private static bool contextCreated;

        private IntPtr cookie;

        public EnsureActivateContextCreated(bool enable)
        {
            if (!enable || !OperatingSystem.IsWindows() || !EnsureContextCreated())
            {
                return;
            }

            if (!ActivateActCtx(activationContext, out cookie))
            {
                cookie = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            if (cookie != IntPtr.Zero)
            {
                DeactivateActCtx(0, cookie);
                cookie = IntPtr.Zero;
            }
        }

        private static bool EnsureContextCreated()
        {
            lock (CreationLock)
            {
                if (!contextCreated)
                {
                    var context = new ActCtx
                    {
                        cbSize = Marshal.SizeOf<ActCtx>(),
                        lpSource = "shell32.dll",
                        lpResourceName = new IntPtr(ThemesManifestResourceId),
                        dwFlags = ActCtxFlagResourceNameValid,
                    };
                    activationContext = CreateActCtx(ref context);
                    contextCreated = activationContext != new IntPtr(-1);
                }

                return contextCreated;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ActCtx
        {
            public int cbSize;
            public int dwFlags;
            public string lpSource;
            public ushort wProcessorArchitecture;
            public ushort wLangId;
            public string lpAssemblyDirectory;
            public IntPtr lpResourceName;
            public string lpApplicationName;
            public IntPtr hModule;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateActCtx(ref ActCtx actctx);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeactivateActCtx(int dwFlags, IntPtr lpCookie);
    }
}
