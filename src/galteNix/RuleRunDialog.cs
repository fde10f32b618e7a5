/*
 * Shows a modal dialog with both texts of one rule and lets the user choose which way the project
 * is checked. The constructor fills two read-only boxes from EvaluateRevert and Evaluate. Each run
 * button is tied by its HyperLabel name to RunOver or RunUnder. Both methods end the dialog with
 * 1, and lReverse tells the caller which one ran.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XSharp;
using VO;
using VOWin32APILibrary;
using Domain.DynGui;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Infrastructure;

/// <summary>
/// The RuleRunDialog class.
/// </summary>
public class RuleRunDialog : DialogWindow
{
    /// <summary>
    /// Set to true only by RunOver; it stays false after RunUnder or Cancel.
    /// </summary>
    public bool lReverse;

    /// <summary>
    /// RuleRunDialog(oOwner, oRule): the rule's text each way, with a button that checks the
    /// project that way (RunUnder: under-programmed, RunOver: over-programmed) and Cancel. It is
    /// shown modally at once; Result is 1 after a run choice.
    /// </summary>
    public RuleRunDialog(__Usual oOwner, RuleObject oRule)
        : base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
    {
        this.Caption = Language.GetLang("LANG_SMALL_RULE");
        this.Size = new VO.Dimension(540, 300);
        // The lower box at y 150 holds Evaluate's text beside the under-programmed button; the
        // upper box at y 40 holds EvaluateRevert's text beside the over-programmed button.
        var oText = new MultiLineEdit(this, -1, new VO.Point(10, 150), new VO.Dimension(390, 100));
        oText.ReadOnly = true;
        oText.TextValue = oRule.Evaluate();
        var oUnderButton = new PushButton(this, -1, new VO.Point(410, 226), new VO.Dimension(110, 24), Language.GetLang("LANG_UNDERPROGRAMMED"));
        oUnderButton.HyperLabel = new HyperLabel(new __Symbol("RunUnder"));
        var oTextRevert = new MultiLineEdit(this, -1, new VO.Point(10, 40), new VO.Dimension(390, 100));
        oTextRevert.ReadOnly = true;
        oTextRevert.TextValue = oRule.EvaluateRevert();
        var oOverButton = new PushButton(this, -1, new VO.Point(410, 116), new VO.Dimension(110, 24), Language.GetLang("LANG_OVERPROGRAMMED"));
        oOverButton.HyperLabel = new HyperLabel(new __Symbol("RunOver"));
        // Id 2 is the value Dispatch checks for in order to close the window.
        var oCancelButton = new PushButton(this, 2, new VO.Point(410, 8), new VO.Dimension(110, 24), Language.GetLang("LANG_CANCEL"));
        this.Show(3);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual Dispatch([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        __Usual oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        // A WM_COMMAND (273) from the control with id 2, the Cancel button, sends WM_CLOSE (16) to
        // the window and returns 1 without calling the base class; all other events go to the base
        // Dispatch.
        if (XSharp.RT.Functions.IVarGet(oEvent.ToObject(), "Message") == (__Usual)273 && XSharp.RT.Functions.IVarGet(oEvent.ToObject(), "wParam") == (__Usual)2) 
        {
            VOWin32APILibrary.Functions.SendMessage(this.hWnd, 16u, 0u, 0);
            return (__Usual)1;
        }
        return base.Dispatch(oEvent);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void RunOver([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        lReverse = true;
        EndDialog((__Usual)1);
        
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void RunUnder([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        // Ends with the same result as RunOver, so only lReverse tells the two apart.
        EndDialog((__Usual)1);
        
    }

}
