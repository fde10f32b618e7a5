/*
 * Loads a named icon resource from the module containing Resources.Functions and returns it as a
 * square bitmap of the requested size; the Resources functions are empty.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;

public class VOIcons
{
	public static unsafe System.Drawing.Bitmap GetIcon(string resourceId, int size)
	{
		IntPtr hIcon;
		VO.ResourceID handle;
		// The resource is looked up in that module, not the caller's.
		handle = new VO.ResourceID(resourceId, Marshal.GetHINSTANCE(typeof(Resources.Functions).Module));
		// Size is passed as both width and height.
		hIcon = (IntPtr)new VO.Icon(handle, __Usual._NIL, size, size).Handle();
		return System.Drawing.Bitmap.FromHicon(hIcon);
	}

	public VOIcons()
	{
	}
}

namespace Resources
{
	public static class Functions
	{
		public static void Module_Initproc()
		{
		}

		public static void Start()
		{
		}
	}
}
