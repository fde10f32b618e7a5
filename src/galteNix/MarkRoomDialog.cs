/*
 * Links a checkbox to a multi-line field: clicking the checkbox enables the field when it is
 * checked and disables it otherwise.
 */
using VO;
using XSharp;
using XSharp.Internal;

/// <summary>
/// The MarkRoomDialog class.
/// </summary>
public class MarkRoomDialog : DynamicGUIDialog
{
    protected GUIElementLogical oGE;
    protected GUIElementMultiLine oGE2;

    [ClipperCallingConvention(new string[] { "oBE" })]
    public override __Usual ButtonClick(params __Usual[] args)
    {
        __Usual oBE = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        // Clicks on any other control are ignored, because the event is matched by comparing its
        // Control with the checkbox's control.
        if (XSharp.RT.Functions.IVarGet(__Usual.ToObject(oBE), "Control") == new __Usual(oGE.Control))
        {
            if (((CheckBox)(object)oGE.Control).Checked)
            {
                oGE2.Enable();
            }
            else
            {
                oGE2.Disable();
            }
        }
        return __Usual._NIL;
    }
}
