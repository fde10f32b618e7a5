/*
 * Provides a multi-line edit that keeps keys for itself. It answers WM_GETDLGCODE with
 * DLGC_WANTALLKEYS and turns a typed Tab into a pasted tab character. After a focus change it
 * collapses the selection. On F2 it opens an expand-text dialog. When that dialog is accepted with
 * different text, it copies the text back and sends the owner an EN_CHANGE notification, then
 * restores the selection.
 */
using XSharp;
using VO;
using Xs = XSharp;
using static VOWin32APILibrary.Functions;

public class _MultiLineEdit : MultiLineEdit
{
	public _MultiLineEdit(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
		: base(oOwner, nId, oPoint, oDimension, kStyle)
	{
	}

    /// <summary>
    /// Win32 message, notification and key codes; EN_CHANGE travels in the high word of
    /// WM_COMMAND's wParam.
    /// </summary>
    private const uint WM_GETDLGCODE = 0x0087;
    private const uint WM_CHAR = 0x0102;
    private const uint WM_COMMAND = 0x0111;
    private const uint EM_SETSEL = 0x00B1;
    private const ushort EN_CHANGE = 0x0300;
    private const int GWL_ID = -12;
    private const uint VK_TAB = 0x09;
    private const int VK_F2 = 0x71;
    private const int DLGC_WANTALLKEYS = 0x0004;
#pragma warning disable 162
    #region implementation
    public override __Usual Dispatch(params __Usual[] a)
    {
        // Only the first argument is used. A missing argument becomes NIL and goes straight to the
        // base Dispatch.
        __Usual oUsage = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        if (Xs.RT.Functions.IsInstanceOfUsual(oUsage, "Event"))
        {
            var oEvent = (Event)__Usual.ToObject(oUsage);
            switch (oEvent.Message)
            {
                case WM_GETDLGCODE:
                    // EventReturnValue becomes the window procedure's result, so the dialog hands
                    // every key, including Tab and Enter, to this control instead of using it for
                    // navigation.
                    EventReturnValue = DLGC_WANTALLKEYS;
                    return 1;

                case WM_CHAR:
                    if (oEvent.wParam == VK_TAB)
                    {
                        // The tab is inserted at the caret and the message is consumed. Every
                        // other character falls through to the base Dispatch.
                        Paste("\t");
                        return 1;
                    }
                    break;
            }
            return base.Dispatch(new __Usual(oEvent));
        }
        else
        {
            return base.Dispatch(oUsage);
        }
    }


    public override unsafe __Usual FocusChange(params __Usual[] a)
    {
        var oValue = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        base.FocusChange(oValue);
        // Posted rather than sent, so the empty selection at position 0 takes effect after the
        // focus handling's own selection, leaving the caret at the start.
        PostMessage(Handle(), EM_SETSEL, 0u, 0);
        return __Usual._NIL;
    }


    public override unsafe __Usual KeyUp(params __Usual[] a)
    {
        var oEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        if (!Xs.RT.Functions.Empty(oEvent))
        {
            // Only F2 opens the dialog; other keys go straight to the base KeyUp.
            if (Xs.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "KeyCode") == VK_F2)
            {
                // Saved before the dialog so the original selection is restored if the dialog is
                // not accepted.
                var oSelect = (VO.Selection)__Usual.ToObject(Selection);
                var oEdit = new MultiLineEditExpandTextDialog(Owner, this, true);
                oEdit.Show(3);
                // A result of 1 means accepted. Any other result keeps the current text and the
                // saved selection.
                if (oEdit.Result == 1)
                {
                    var oTempMLE = oEdit.MultiLineEdit;
                    // here we can now check if the text has changed and only then notify (by the EditChange-Message),
                    // to save saving-activities when the text is unchanged.
                    if (!(CurrentText == oTempMLE.CurrentText))
                    {
                        CurrentText = oTempMLE.CurrentText;
                        // The control id and EN_CHANGE are packed into wParam; for example, id
                        // 0x12 gives 0x03000012. The edit's handle goes in lParam, as in the
                        // notification a native edit sends its parent.
                        int nEditControlId = GetWindowLong(Handle(), GWL_ID);
                        SendMessage((void*)Xs.RT.Functions.__InternalSend(Owner, "Handle", new __Usual[0]), WM_COMMAND, MAKEWPARAM((ushort)nEditControlId, EN_CHANGE), Handle());
                    }
                    oSelect = (VO.Selection)__Usual.ToObject(oTempMLE.Selection);
                }
                SetFocus();
                Selection = oSelect;
                // Posted as well so it runs after the message queued by the focus handling.
                PostMessage(Handle(), EM_SETSEL, (uint)oSelect.Start, oSelect.Finish);
            }
        }
        return base.KeyUp(oEvent);
    }
    #endregion
#pragma warning restore 162
}
