/*
 * Hosts a RuleRunWindow inside a dialog and forwards rule checks to it. The child window is
 * created in the constructor, placed at the origin and sized to the dialog's canvas, and
 * CheckProject passes the rule id and direction straight to it.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XSharp;
using VO;
using Languages;
using Library_XSharp;
using VOWin32APILibrary;
using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using Infrastructure;

public class RuleRunWindowDialog: DialogWindow
{
    private RuleRunWindow oRuleRunWin;

    /// <summary>
    /// RuleRunWindowDialog(oOwner, oProject): a window that holds the rule check's result list.
    /// </summary>
    public RuleRunWindowDialog(__Usual oOwner, __Usual oProject)
        : base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
    {
        this.Size = new Dimension(700, 500);
        this.oRuleRunWin = new RuleRunWindow(new __Usual(this), oProject);
        this.oRuleRunWin.Origin = new Point(0, 0);
        // Sizing after creation makes the child cover the whole canvas area of the 700 by 500
        // dialog.
        this.oRuleRunWin.Size = this.CanvasArea.Size;
        this.oRuleRunWin.Show();
    }
    
    public virtual void CheckProject(int nRuleId, bool lReverse)
    {
        this.oRuleRunWin.CheckProject(nRuleId, lReverse);
    }
    
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public override __Usual ExecModal([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        // Returns NIL and does no other work.
        return __Usual._NIL;
    }
}
