/*
 * Image control that, on a double click, asks its owner by a late-bound message to show the image
 * at full size; the event argument is read but not used.
 */
using VO;
using XSharp;
using XSharp.RT;

public class FabImageControl : FabPaintLibCtrl
{
    public override __Usual MouseButtonDoubleClick(params __Usual[] a)
    {
        __Usual oE = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        XSharp.RT.Functions.Send(Owner, "ShowImageFullSize");
        return __Usual._NIL;
    }

    public FabImageControl() : base()
    {
    }

    public FabImageControl(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
        : base(oOwner, nId, oPoint, oDimension, kStyle)
    {
    }
}
