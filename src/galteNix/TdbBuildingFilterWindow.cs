/*
 * Puts a filter text box and two buttons in a dialog over the system tree window, and passes the
 * typed text to that tree's SetFilter. Search and SetFilter send the current text. ClearFilter
 * empties both the box and the tree's filter. Resize sizes the owner's pane from the owner's
 * canvas.
 */
using galteNix;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbBuildingFilterWindow : DialogWindow{
    protected SearchSingleLineEdit oSLE;
    protected TdbSystemTreeWindow oTreeWindow;
    /// <summary>
    /// TdbBuildingFilterWindow(oTreeWindow): the filter text of the system tree with its Search
    /// (SetFilter) and clear buttons.
    /// </summary>
    public TdbBuildingFilterWindow(TdbSystemTreeWindow oTreeWindow) : base(oTreeWindow, "IDD_DEFDLG", false) {
        this.oTreeWindow = oTreeWindow;
        this.oSLE = new SearchSingleLineEdit(this, -1, new Point(5, 5), new Dimension(150, 20));
        var oSearchPB = new PushButton(this, -1, new Point(160, 5), new Dimension(60, 20), Languages.Language.GetLang("LANG_FILTER"));
        // The HyperLabel names Search and ClearFilter match this class's methods of the same
        // names; the three controls sit in one row at x 5, 160 and 225.
        oSearchPB.HyperLabel = new HyperLabel(new __Symbol("Search"), Languages.Language.GetLang("LANG_FILTER"));
        var oClearPB = new PushButton(this, -1, new Point(225, 5), new Dimension(60, 20), Languages.Language.GetLang("LANG_CLEAR"));
        oClearPB.HyperLabel = new HyperLabel(new __Symbol("ClearFilter"), Languages.Language.GetLang("LANG_CLEAR"));
    }
    public virtual void ClearFilter(params __Usual[] args) {
        this.oSLE.CurrentText = "";
        this.oTreeWindow.SetFilter("");
    }
    public override __Usual Resize(params __Usual[] args) {
        __Usual oRE = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        base.Resize(oRE);
        // The pane size comes from the owner's canvas: a 400 by 100 canvas gives a 420 by 65 pane.
        Functions.Send(this.Owner, "SetPaneSize", new Dimension(
            Functions.IVarGet(__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width") + 20,
            Functions.IVarGet(__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Height") - 35), 1);
        return __Usual._NIL;
    }
    public virtual void Search(params __Usual[] args) {
        this.SetFilter();
    }
    public virtual void SetFilter(params __Usual[] args) {
        this.oTreeWindow.SetFilter((string)this.oSLE.CurrentText);
    }
}
