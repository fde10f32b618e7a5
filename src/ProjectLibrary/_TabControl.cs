using XSharp;
using Library_XSharp;
using XSharp.Internal;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using VO;
using static VOWin32APILibrary.Functions;
using static VOGUIClasses.Functions;

public class _TabControl : MyTabControl
{
	public _TabControl(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
	    : base(oOwner, nId, oPoint, oDimension, kStyle)
	{
	}

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override unsafe __Usual Dispatch(params __Usual[] a)
    {
        // A call with no arguments dispatches NIL.
        __Usual uMsg = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        /*
        Wenn die Reihenfolge umgestellt wird, kann das stoeren. Grund fuer diesen Aufruf ist, dass das 
        Systemverhalten geaendert werden soll, aber im Original nicht auf eine andere Ebene gesprungen  werden kann.
        */
        if (IVarGet(uMsg, "Message") == WM_LBUTTONDOWN)
        {
            _winTC_HITTESTINFO hitinfo = new _winTC_HITTESTINFO();
            // lParam packs the click position, x in the low word and y in the high word.
            hitinfo.pt.x = LoWord((uint)IVarGet(uMsg, "lParam"));
            hitinfo.pt.y = HiWord((uint)IVarGet(uMsg, "lParam"));
            int iTabpageNo = TabCtrl_HitTest(this.Handle(), &hitinfo);

            // -1 means the click missed every tab, so no notice is sent.
            if (iTabpageNo != -1)
            {
                // Sent before base dispatch so the owner learns the target tab before the control
                // switches; the index is shifted to one-based.
                __InternalSend(this.Owner, "Notify", h._tabpagechangingto, (iTabpageNo + 1));
            }
        }

        return base.Dispatch(uMsg);
    }
}
