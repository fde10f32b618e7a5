// Stands in for FabPaintLibCtrl, the VO picture control of the FabPaintLib library (no registry
// serves it here): a plain VO control that keeps the picture and the fit setting the code gives it
// and hands them back; like the other VO stand-in controls it draws nothing.
using VO;
using XSharp;

public class FabPaintLibCtrl : Control, _Fab_PaintLib3_Control.IFabPaintLibControl
{
    public FabPaintLibCtrl()
    {
    }

    /// <summary>VO control form: (oOwner, xID, oPoint, oDimension, kStyle).</summary>
    public FabPaintLibCtrl(object owner, object id = null, object point = null, object dimension = null, object style = null)
        : base(owner, id, point, dimension, style)
    {
    }

    public FabPaintLib Image { get; set; }

    /// <summary>
    /// True: the picture is scaled to fit the control.
    /// </summary>
    public bool ImageFit { get; set; }

    public virtual __Usual MouseButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
}

namespace _Fab_PaintLib3_Control
{
    /// <summary>
    /// The picture control's own interface (its ActiveX form is named _Fab_PaintLib3_Control).
    /// </summary>
    public interface IFabPaintLibControl
    {
        FabPaintLib Image { get; set; }

        bool ImageFit { get; set; }
    }
}
