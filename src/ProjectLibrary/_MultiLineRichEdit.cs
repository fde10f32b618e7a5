/*
 * Hosts a WPF RichTextControl inside a custom control through a WinForms ElementHost that is
 * reparented into the control's window. It exposes the content as HTML through TextValue and
 * Value, and as plain text through PlainTextValue. Each text change reaches the owner's EditChange
 * as a synthesized WM_COMMAND/EN_CHANGE ControlEvent. When NotifyOnHeightChange is set, changes in
 * the scrollable height are reported to the GUIElementMultiLine set through GUIElement. Size,
 * painting, enabling, read-only state, tooltip and background are passed on to the hosted control,
 * and Destroy unhooks and disposes the host.
 */
using XSharp;
using VO;
using Xs = XSharp;
using LegacyControls = Torvoza.Galtenix.LegacyControls;
using static VOWin32APILibrary.Functions;

public class _MultiLineRichEdit : CustomControl
{
    private const int WM_PAINT = 0x000F;
    private const int WM_COMMAND = 0x0111;
    private const ushort EN_CHANGE = 0x0300;

    protected System.Windows.Forms.Integration.ElementHost oElementHost;
    protected LegacyControls.RichTextControl oRtfControl;
    protected bool lNotifyOnHeightChange;
    protected int nPrevTotalSize;
    protected GUIElementMultiLine oMLE;
    private LegacyControls.RichTextControl.RichTextEditorEventHandler oEventHandler;
#pragma warning disable 162
    #region implementation
    public _MultiLineRichEdit(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
        : base(oOwner, nId, oPoint, oDimension, kStyle)
    {
        // The hosted control is built here so that every later property setter finds oRtfControl
        // and oElementHost in place.
        _DrawRichControl();
    }

    public virtual bool NotifyOnHeightChange
    {
        set
        {
            lNotifyOnHeightChange = value;
        }
    }


    public virtual GUIElementMultiLine GUIElement
    {
        set
        {
            oMLE = value;
        }
    }


    public override __Usual ToolTipText
    {
        set
        {
            base.ToolTipText = value;
            if (Xs.RT.Functions.Empty(value))
            {
                // An empty value is passed to the hosted tooltip as NIL rather than as the value
                // itself.
                this.oRtfControl.ToolTip = __Usual.ToObject(__Usual._NIL);
            }
            else
            {
                this.oRtfControl.ToolTip = __Usual.ToObject(value);
            }
        }
    }


    public override __Usual ReadOnly
    {
        set
        {
            // Only the hosted control is changed; the base ReadOnly setter is not called.
            oRtfControl.ReadOnly = (bool)value;
        }
    }


    public override __Usual Background
    {
        set
        {
            // An empty value resets the mark brush to white through ClearBackgroundColor. Colours
            // are set with SetBackgroundColorRGB.
            if (Xs.RT.Functions.Empty(value))
            {
                this.ClearBackgroundColor();
            }
        }
    }


    public override __Usual TextValue
    {
        get
        {
            return new __Usual(oRtfControl.Html);
        }
        set
        {
            // New HTML can change the content height, so the height check follows the assignment.
            oRtfControl.Html = __Usual.ToObject(value);
            _CheckControlHeight();
        }
    }


    public override __Usual Value
    {
        get
        {
            return this.TextValue;
        }
        set
        {
            TextValue = value;
        }
    }


    public virtual string PlainTextValue
    {
        get
        {
            return oRtfControl.Text;
        }
    }


    public override __Usual Destroy(params __Usual[] a)
    {
        // Off the main UI thread it returns NIL at once, touching neither the WPF control nor the
        // base Destroy, since WPF objects belong to the thread that created them.
        if (!Frontend.WPF.Utils.ThreadUtil.IsCurrentThreadMainUiThread)
            return __Usual._NIL;

        // The delegate is kept in a field so that the same instance added in _DrawRichControl is
        // removed here.
        oRtfControl.TextValueChanged -= oEventHandler;
        oEventHandler = null;
        if (!Xs.RT.Functions.Empty(oElementHost.Child))
        {
            oElementHost.Child = null;
        }
        if (!Xs.RT.Functions.Empty(oElementHost.Parent))
        {
            oElementHost.Parent = null;
        }
        oElementHost.Dispose();
        oElementHost = null;
        return base.Destroy();
    }


    private unsafe void _DrawRichControl()
    {
        oRtfControl = new LegacyControls.RichTextControl();
        oElementHost = new System.Windows.Forms.Integration.ElementHost();
        oElementHost.Child = oRtfControl;
        // The initial size comes from the control's Size; Resize keeps the two in step afterwards.
        oElementHost.Size = new System.Drawing.Size((int)Xs.RT.Functions.IVarGet(__Usual.ToObject(Size), "Width"), (int)Xs.RT.Functions.IVarGet(__Usual.ToObject(Size), "Height"));
        oElementHost.Show();
        // Win32 SetParent makes the host window a child of this control's window, so it moves and
        // draws inside it.
        SetParent((void*)oElementHost.Handle, Handle());
        oEventHandler = RichTextChanged;
        oRtfControl.TextValueChanged += oEventHandler;
    }


    private unsafe void RichTextChanged(string cMsg)
    {
        // The owner must be non-empty and have an EditChange method. Otherwise only the height
        // check runs.
        if (!Xs.RT.Functions.Empty(Owner) && Xs.RT.Functions.IsMethod(__Usual.ToObject(Owner), "EditChange"))
        {
            // ControlID goes in the low word and EN_CHANGE in the high word, matching a native
            // edit's notification; for example, ControlID 5 gives 0x03000005.
            var oEvent = new ControlEvent(Xs.RT.Functions.__InternalSend(Owner, "Handle", new __Usual[0]), WM_COMMAND, MAKEWPARAM((ushort)ControlID, EN_CHANGE), Handle());
            Xs.RT.Functions.Send(Owner, "EditChange", oEvent);
        }
        _CheckControlHeight();
    }


    private void _CheckControlHeight()
    {
        if (lNotifyOnHeightChange)
        {
            int nCurTotalSize = oRtfControl.TotalScrollableHeight;
            // Empty is true for 0, so while the stored height is zero every check reports to oMLE.
            if (Xs.RT.Functions.Empty(nPrevTotalSize) || nPrevTotalSize != nCurTotalSize)
            {
                nPrevTotalSize = nCurTotalSize;
                oMLE.ControlSizeChanged(nCurTotalSize);
            }
        }
    }


    public override __Usual Dispatch(params __Usual[] a)
    {
        var oEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        if (Xs.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "Message") == WM_PAINT)
        {
            // Each WM_PAINT also refreshes the host, so the WPF content is redrawn together with
            // the window.
            oElementHost.Refresh();
        }
        return base.Dispatch(oEvent);
    }


    public override __Usual Resize(params __Usual[] a)
    {
        var oResizeEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        var oSize = (ResizeEvent)__Usual.ToObject(oResizeEvent);
        // The host takes the width and height from the resize event before the base handles it.
        oElementHost.Size = new System.Drawing.Size(oSize.Width, oSize.Height);
        return base.Resize(oResizeEvent);
    }


    public virtual void SetBackgroundColorRGB(byte nR, byte nG, byte nB)
    {
        // A new brush is built on each call from the three 0 to 255 components.
        var locBrush = new System.Windows.Media.SolidColorBrush();
        locBrush.Color = System.Windows.Media.Color.FromRgb(nR, nG, nB);
        oRtfControl.MarkBrush = locBrush;
    }


    public virtual void ClearBackgroundColor(params __Usual[] a)
    {
        oRtfControl.MarkBrush = System.Windows.Media.Brushes.White;
    }


    public override __Usual Disable(params __Usual[] a)
    {
        // The hosted control is disabled first, then the base Disable runs.
        oRtfControl.IsEnabled = false;
        return base.Disable();
    }


    public override __Usual Enable(params __Usual[] a)
    {
        oRtfControl.IsEnabled = true;
        return base.Enable();
    }

    #endregion
#pragma warning restore 162
}
