/*
 * A record list window that, on gaining focus, makes button 1 the default push button of its
 * owning dialog, then passes the focus event on to the base class.
 */
using System.Runtime.CompilerServices;
using System.Resources;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;

namespace galteNix
{
    public class TdbChooseStandardComponentListWin : DBRecordListWindow
    {
        [ClipperCallingConvention(new string[] { "oFCE" })]
        public override __Usual FocusChange([CompilerGenerated] params __Usual[] a)
        {
            // The event is the first argument if one is given; with no arguments it is NIL.
            __Usual oFocusChangeEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
            if ((bool)global::XSharp.RT.Functions.IVarGet(oFocusChangeEvent, "GotFocus"))
            {
                // The owner must be a DialogWindow, or the cast fails.
                Library_XSharp.Functions.DialogWindow_ChangeDefaultPB((DialogWindow)__Usual.ToObject(this.Owner), 1);
            }

            base.FocusChange(oFocusChangeEvent);
            return __Usual._NIL;
        }
    }
}
