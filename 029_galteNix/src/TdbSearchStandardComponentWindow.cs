using XSharp;

public class TdbSearchStandardComponentWindow : VO.DialogWindow
{

    protected GUIElementText oSearchQueryGE;

    protected GUIElementNumeric oMaxRowsGE;


    public virtual int MaxRows
    {
        get
        {
            // The numeric value is truncated to int; Search casts it to uint.
            return (int) oMaxRowsGE.Value;
        }

    }



    public override XSharp.__Usual Resize(params XSharp.__Usual[] a)
    {
        XSharp.__Usual oRE = (a != null && a.Length > 0) ? a[0] : XSharp.__Usual._NIL;
        base.Resize(oRE);
        XSharp.__Usual uCanvasArea = XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(Owner), "CanvasArea");
        // After each resize the owner's pane is set to the canvas width and a fixed height of 85.
        XSharp.RT.Functions.Send(Owner, "SetPaneSize", new VO.Dimension(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(uCanvasArea), "Width"), 85), 1);
        return XSharp.__Usual._NIL;
    }


    public virtual string SearchQuery
    {
        get
        {
            return (string) oSearchQueryGE.Value;
        }

    }

};
