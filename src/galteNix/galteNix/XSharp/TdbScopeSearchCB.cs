/*
 * A combo box for search scope that, on gaining focus, makes control 100 the default push button
 * of its owning dialog, then passes the focus event on to the base class.
 */
using System.Runtime.CompilerServices;
using System.Resources;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;


namespace galteNix
{
    public class TdbScopeSearchCB : ComboBox
    {
        /// <summary>
        /// Only the owner is required; the other arguments default to null and go straight to
        /// ComboBox.
        /// </summary>
        public TdbScopeSearchCB(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
            : base(oOwner, nId, oPoint, oDimension, kStyle)
        {
        }

        [ClipperCallingConvention(new string[] { "oFCE" })]
        public override __Usual FocusChange([CompilerGenerated] params __Usual[] a)
        {
            __Usual oFocusChangeEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
            if ((bool)global::XSharp.RT.Functions.IVarGet(oFocusChangeEvent, "GotFocus"))
            {
                // The owner must be a DialogWindow, or the cast fails.
                Library_XSharp.Functions.DialogWindow_ChangeDefaultPB((DialogWindow)__Usual.ToObject(this.Owner), 100);
            }

            // The base handler runs whether focus was gained or lost.
            base.FocusChange(oFocusChangeEvent);
            return __Usual._NIL;
        }
    }
}
