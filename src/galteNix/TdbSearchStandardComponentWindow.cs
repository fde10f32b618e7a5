/*
 * A small dialog with a search text box, a numeric row limit that starts at 100, and Search and
 * Show all buttons. Each button's HyperLabel names a method on this window, and that method
 * forwards the command by name to the owner. The owner then reads SearchQuery and MaxRows back. On
 * each resize the dialog asks the owner to size pane 1 to the owner's canvas width and a fixed
 * height of 85.
 */
using XSharp;

public class TdbSearchStandardComponentWindow : VO.DialogWindow
{

    protected GUIElementText oSearchQueryGE;

    protected GUIElementNumeric oMaxRowsGE;

    /// <summary>
    /// TdbSearchStandardComponentWindow(oOwner): the search text and the most rows to show (100 to
    /// start) over the standard component navigation list, with its Search and Show all buttons.
    /// </summary>
    public TdbSearchStandardComponentWindow(object oOwner) : base(oOwner, "IDD_DEFDLG", false)
    {
        var oDrawer = new DynamicGUIDrawer();
        oSearchQueryGE = new GUIElementText(new XSharp.__Usual(new VO.Dimension(150, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_SEARCH"), new XSharp.__Usual(oSearchQueryGE));
        oMaxRowsGE = new GUIElementNumeric(5, 0);
        oDrawer.Add(Languages.Language.GetLang("LANG_MAX_ROWS"), new XSharp.__Usual(oMaxRowsGE));
        oDrawer.Draw(this, new VO.Point(5, 80), 1, new XSharp.__Array());
        // The starting value of 100 is set after Draw has placed the field.
        oMaxRowsGE.Value = 100;
        var oSearchPB = new VO.PushButton(this, -1, new VO.Point(5, 5), new VO.Dimension(80, 22), Languages.Language.GetLang("LANG_SEARCH"));
        // The symbol matches this window's Search method, which is how a press of the button
        // reaches it.
        oSearchPB.HyperLabel = new VO.HyperLabel(new XSharp.__Symbol("Search"), Languages.Language.GetLang("LANG_SEARCH"));
        var oShowAllPB = new VO.PushButton(this, -1, new VO.Point(95, 5), new VO.Dimension(80, 22), Languages.Language.GetLang("LANG_SHOW_ALL"));
        oShowAllPB.HyperLabel = new VO.HyperLabel(new XSharp.__Symbol("ShowAll"), Languages.Language.GetLang("LANG_SHOW_ALL"));
    }

    /// <summary>The buttons' commands go to the navigation list that owns this window.</summary>
    public virtual void Search(params XSharp.__Usual[] a)
    {
        // Send is late bound, so the owner must have a method named Search; otherwise the call
        // fails at run time.
        XSharp.RT.Functions.Send(Owner, "Search");
    }

    public virtual void ShowAll(params XSharp.__Usual[] a)
    {
        XSharp.RT.Functions.Send(Owner, "ShowAll");
    }


    public virtual int MaxRows
    {
        get
        {
            // Returns the field's current Value cast to int.
            return (int) oMaxRowsGE.Value;
        }

    }



    public override XSharp.__Usual Resize(params XSharp.__Usual[] a)
    {
        XSharp.__Usual oRE = (a != null && a.Length > 0) ? a[0] : XSharp.__Usual._NIL;
        base.Resize(oRE);
        // The canvas area and its Width are read late bound, so the owner must provide a
        // CanvasArea whose value has a Width.
        XSharp.__Usual uCanvasArea = XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(Owner), "CanvasArea");
        // Calls the owner's SetPaneSize on pane 1 with the canvas width and a height of 85, after
        // the base Resize.
        XSharp.RT.Functions.Send(Owner, "SetPaneSize", new VO.Dimension(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(uCanvasArea), "Width"), 85), 1);
        return XSharp.__Usual._NIL;
    }


    public virtual string SearchQuery
    {
        get
        {
            // Returns the text field's current Value cast to string.
            return (string) oSearchQueryGE.Value;
        }

    }

};
