/*
 * Recursively writes a DebugOutput line for a window and each of its children, tagged "akl " plus
 * the nesting depth. Child windows recurse with depth + 1. Other children are logged with their
 * Handle if they have that method, otherwise with "XX".
 */
using VO;
using XSharp;
using XSharp.RT;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace syriVik
{
    public static partial class Functions
    {
        public static unsafe void DebugAllChildren(Window oWin, int nDepth)
		{
			DebugOutput("akl " + AsString(nDepth), oWin.Handle(), AsString(oWin));
			
			__Array aChildren = oWin.GetAllChildren();
			
			var nLength = ALen(aChildren);
			// The counter is 1-based; each element is read at i - 1.
			for (uint i = 1; i <= nLength; i++)
			{
				if (IsInstanceOfUsual(aChildren[(int)i - 1], f._window))
					DebugAllChildren((Window) __Usual.ToObject(aChildren[(int)i - 1]), nDepth + 1);
				else
				DebugOutput("akl " + AsString(nDepth), IsMethod(__Usual.ToObject(aChildren[(int)i - 1]), f._handle) ? AsString((int) Send(aChildren[(int)i - 1], "Handle")) : "XX", AsString(aChildren[(int)i - 1]));
			}
			
		}

    }
}
