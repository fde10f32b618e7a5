/*
 * Key-up handler that copies the object's CurrentText into its Value when the event's KEYCODE is
 * Enter, reading both arguments by position from a Clipper-style parameter array.
 */
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;

namespace Library_XSharp
{
    internal static class DialogFunctions
    {
        private const int K_ENTER = 13;

        [ClipperCallingConvention(new string[] { "oE", "oObj" })]
        internal static __Usual _keyup(params __Usual[] args)
        {
            // Arguments that are not supplied default to NIL.
            int count = args != null ? args.Length : 0;
            __Usual oE = count >= 1 ? args[0] : __Usual._NIL;
            __Usual oObj = count >= 2 ? args[1] : __Usual._NIL;
            if (IVarGet(__Usual.ToObject(oE), "KEYCODE") == (__Usual)K_ENTER)
            {
                IVarPut(__Usual.ToObject(oObj), "Value", IVarGet(__Usual.ToObject(oObj), "CurrentText"));
            }
            return __Usual._NIL;
        }
    }
}
