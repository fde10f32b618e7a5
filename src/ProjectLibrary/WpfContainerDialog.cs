using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

public abstract class WpfContainerDialog : DialogWindow
{
    protected WpfContainerDialog()
    {
    }

    /// <summary>A resizable dialog of oOwner whose client is the WPF view set in UserControl.</summary>
    protected WpfContainerDialog(object oOwner) : base(oOwner, "IDD_DEFDLG", true)
    {
    }

    public abstract bool HasChanged { get; }

    [ClipperCallingConvention(new string[] { "oE" })]
    public abstract __Usual QueryClose(params __Usual[] args);

    [ClipperCallingConvention(new string[] { "oResizeEvent" })]
    public override unsafe __Usual Resize(params __Usual[] args)
    {
        __Usual oResizeEvent = (args != null ? args.Length : 0) < 1 ? __Usual._NIL : args[0];

        // Redraw of the owner is frozen during the resize to avoid flicker, then unlocked by
        // passing null.
        Win32.LockWindowUpdate((void*)RT.Send(Owner, "Handle"));
        __Usual result = base.Resize(oResizeEvent);
        Win32.LockWindowUpdate(null);
        return result;
    }

    public virtual WpfUserControl UserControl
    {
        set
        {
            value.OwnerAlignment = 10;
            value.Show();
        }
    }
}

public class WpfUserControl : CustomControl
{
    private System.Windows.Forms.Integration.ElementHost oHost;

    /// <summary>
    /// Hosts the WPF view in a control of oOwner: the view goes into a WinForms ElementHost of the
    /// control's size, whose window becomes the control's child.
    /// </summary>
    public WpfUserControl(System.Windows.UIElement oView, object oOwner, object nId, object oPoint, object oDimension)
        : base(oOwner, nId, oPoint, oDimension)
    {
        Dimension oSize = Size;
        oHost = new System.Windows.Forms.Integration.ElementHost();
        oHost.Child = oView;
        oHost.Size = new System.Drawing.Size(oSize.Width, oSize.Height);
        oHost.Show();
        Win32.SetParent(oHost.Handle, Handle());
    }

    [ClipperCallingConvention(new string[] { "oResizeEvent" })]
    public override __Usual Resize(params __Usual[] args)
    {
        __Usual oResizeEvent = (args != null ? args.Length : 0) < 1 ? __Usual._NIL : args[0];

        __Usual result = base.Resize(oResizeEvent);
        ResizeEvent oE = (ResizeEvent)__Usual.ToObject(oResizeEvent);

        // The WinForms host is resized to match the control so the WPF content fills it.
        oHost.Size = new System.Drawing.Size(oE.Width, oE.Height);
        oHost.Refresh();
        return result;
    }

    [ClipperCallingConvention(new string[] { "oE" })]
    public override __Usual Dispatch(params __Usual[] args)
    {
        __Usual xParam = (args == null ? 0 : args.Length) < 1 ? __Usual._NIL : args[0];

        Event oE = (Event)__Usual.ToObject(xParam);
        __Usual result = base.Dispatch(new __Usual(oE));
        // On these two window messages the host is refreshed so the WPF content is redrawn.
        if (oE.Message == 15u || oE.Message == 20u)
        {
            if (oHost != null)
                oHost.Refresh();
        }
        return result;
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Destroy(params __Usual[] args)
    {
        try
        {
            // The WPF child is detached only on the main UI thread; exceptions here are swallowed
            // so Destroy still reaches the base class.
            if (oHost != null && oHost.Child != null && Frontend.WPF.Utils.ThreadUtil.IsCurrentThreadMainUiThread)
                oHost.Child = null;
        }
        catch
        {
            // only dispose the child, if we are running on the same thread as the windows form host
            // in any other case we will crash the application
            // but in these situations, there are mostl likely running other windows forms, whose
            // threads will not die while app window is closing, so that will be call again from
            // wpf resource management. the most common case for this situation is when you open a
            // wpf child form, which then opens a forms childform....
        }

        return base.Destroy();
    }
}
