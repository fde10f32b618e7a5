/*
 * Shows the standard component form as a modal dialog with OK and Cancel buttons, and loads the
 * given standard component into it during construction. OK saves and closes with result 1. Cancel
 * clears the changed flag and closes with result 0.
 */
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbNewStandardComponentDetailDialog : TdbStandardComponentDetailWindow{
    /// <summary>
    /// TdbNewStandardComponentDetailDialog(oOwner, oProject, oStdComp): the standard component form
    /// as a modal dialog on the (new) standard component, with OK (saves) and Cancel.
    /// </summary>
    public TdbNewStandardComponentDetailDialog(__Usual oOwner, __Usual oProject, __Usual oStdComp)
        : base(__Usual.ToObject(oOwner), (Torvoza.Galtenix.Classes.Project)__Usual.ToObject(oProject), true) {
        this.Caption = Languages.Language.GetLang("LANG_STANDARD_COMPONENT");
        int nButtonY = 10;
        // The buttons are placed from the right edge of the canvas: with a width of 500, OK starts
        // at 310 and Cancel at 400, each 80 wide.
        var oOKButton = new PushButton(this, 1, new Point(this.CanvasArea.Width - 190, nButtonY), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
        oOKButton.HyperLabel = new HyperLabel(new __Symbol("OK"), Languages.Language.GetLang("LANG_OK"));
        var oCancelButton = new PushButton(this, 2, new Point(this.CanvasArea.Width - 100, nButtonY), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
        oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
        this.Load((Torvoza.Galtenix.Classes.DBRecord)__Usual.ToObject(oStdComp), true);
    }
    public virtual void Cancel(params __Usual[] args) {
        // Cleared before closing so that the form holds no pending change.
        lHasChanged = false;
        this.EndDialog(0);
    }
    public virtual void OK(params __Usual[] args) {
        // The dialog closes with 1 whatever Save returns.
        Save();
        this.EndDialog(1);
    }
}
