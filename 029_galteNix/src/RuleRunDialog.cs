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
    /// Set to true only by RunOver. RunUnder leaves it unchanged, so a caller reads false for that
    /// choice only if the flag was never set before.
    /// </summary>
    public bool lReverse;

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual Dispatch([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        __Usual oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        // Message 273 is WM_COMMAND, and wParam 2 is IDCANCEL. This catches the Escape or Cancel
        // command before the base dispatch gets it.
        if (XSharp.RT.Functions.IVarGet(oEvent.ToObject(), "Message") == (__Usual)273 && XSharp.RT.Functions.IVarGet(oEvent.ToObject(), "wParam") == (__Usual)2) 
        {
            // Message 16 is WM_CLOSE. Cancel is turned into a normal window close, and the event
            // is reported as handled.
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
        EndDialog((__Usual)1);
        
    }

}
