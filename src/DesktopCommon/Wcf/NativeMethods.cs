using System;
using System.Runtime.InteropServices;

namespace Desktop.Common.Wcf
{
	internal static class NativeMethods
	{
		/// <summary>Brings the window forward (user32); <paramref name="altTab"/> as if switched to with Alt+Tab.</summary>
		[DllImport("user32.dll")]
		public static extern void SwitchToThisWindow(IntPtr hWnd, bool altTab);
	}
}
