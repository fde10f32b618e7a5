// Stand-in for the VO GUI window classes (Window, AppWindow, ChildAppWindow, TopAppWindow, ShellWindow,
// DialogWindow, DataWindow, SplitWindow, DataDialog): they keep what the code sets (caption, size, origin,
// menus, controls, the dialog result). Nothing is drawn: Show marks the window visible and returns at once,
// a modal dialog returns with the Result its own code set. On Windows a window (not a dialog) shown under a
// native owner window gets an empty native child window of it, whose handle it hands out (a WPF HwndHost hosts it).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;

namespace VO
{
    public class Window : VObject
    {
        public static implicit operator Window(__Usual u) => (Window)__Usual.ToObject(u);

        private static long _nextHandle = 0x10000;
        private readonly IntPtr _handle = (IntPtr)System.Threading.Interlocked.Increment(ref _nextHandle);
        internal readonly List<Control> Controls = new List<Control>();
        private readonly Dictionary<__Symbol, BoundingBox> _paneSizes = new Dictionary<__Symbol, BoundingBox>();

        public Window() { }

        public Window(object owner)
        {
            Owner = new __Usual(Arg(owner));
        }

        public Window(object owner, object resourceID) : this(owner)
        {
            ResourceID = Arg(resourceID);
        }

        public virtual object ResourceID { get; protected set; }
        public virtual __Usual Owner { get; set; }

        /// <summary>VO's protected hWnd: the window's handle.</summary>
        protected __Ptr hWnd => Handle();

        public virtual string Caption { get; set; } = "";

        /// <summary>
        /// VO's native implementation window behind this one; the stand-in draws nothing, so there
        /// is none and the window keeps its settings itself.
        /// </summary>
        protected Window oImp;

        /// <summary>The window's style bits (WS_*), as SetStyle left them.</summary>
        public virtual uint Style { get; set; }

        public virtual __Usual SetStyle(object style, object enable = null)
        {
            uint s = (uint)ToInt(style);
            object e = Arg(enable);
            if (e == null || (e is bool b && b))
                Style |= s;
            else
                Style &= ~s;
            return __Usual._NIL;
        }
        public virtual Dimension Size { get; set; } = new Dimension(640, 480);
        public virtual Point Origin { get; set; } = new Point(0, 0);
        public virtual BoundingBox CanvasArea => new BoundingBox(new Point(0, 0), Size);
        public virtual BoundingBox WindowArea => new BoundingBox(Origin, Size);
        public virtual Font Font { get; set; }
        public virtual Brush Background { get; set; }
        public virtual Pointer Pointer { get; set; }

        /// <summary>VO's protected oPointer: the window's mouse pointer.</summary>
        protected Pointer oPointer { get => Pointer; set => Pointer = value; }

        public virtual Icon Icon { get; set; }

        /// <summary>How many SuspendUpdate calls wait for their RestoreUpdate.</summary>
        public virtual int UpdateSuspended { get; private set; }

        public virtual __Usual SuspendUpdate(params __Usual[] args)
        {
            UpdateSuspended++;
            return __Usual._NIL;
        }

        public virtual __Usual RestoreUpdate(params __Usual[] args)
        {
            if (UpdateSuspended > 0)
                UpdateSuspended--;
            return __Usual._NIL;
        }
        public virtual Icon IconSm { get; set; }
        public virtual Menu Menu { get; set; }
        /// <summary>The window's accelerator table (VO Window:Accelerator).</summary>
        public virtual object Accelerator { get; set; }
        public virtual __Usual ContextMenu { get; set; }
        public virtual ToolBar ToolBar { get; set; }
        public virtual StatusBar StatusBar { get; set; }
        public virtual HyperLabel HyperLabel { get; set; }
        public virtual string HelpDisplay { get; set; }
        public virtual __Usual Automated { get; set; }
        public virtual __Usual OwnerAlignment { get; set; }
        public virtual bool IsVisible() => Visible;
        public virtual bool Visible { get; protected set; }
        public virtual bool IsEnabled() => Enabled;
        public virtual bool Enabled { get; protected set; } = true;
        public virtual bool Destroyed { get; protected set; }
        public virtual bool IsIconic() => false;
        public virtual bool IsZoomed() => false;
        public virtual bool DragDropClientEnabled { get; private set; }

        public virtual __Usual EnableDragDropClient(params __Usual[] args)
        {
            DragDropClientEnabled = args == null || args.Length == 0 || args[0].IsNil || (bool)args[0];
            return __Usual._NIL;
        }
        public virtual bool EnableCloseBox { get; set; } = true;
        public virtual int EventReturnValue { get; set; }
        public virtual __Usual Dispatch_Result { get; set; }

        public virtual ImageList DragImageList { get; set; }

        /// <summary>The image list shown while something is dragged over the window.</summary>
        protected ImageList oDragImageList;

        /// <summary>The size the text takes in the window's font: with no screen to measure on,
        /// 7 x 16 pixels a character at 8 points, scaled by the font's point size.</summary>
        public virtual Dimension SizeText(object text)
        {
            string t = ToText(text) ?? "";
            double scale = Font != null && Font.PointSize > 0 ? Font.PointSize / 8.0 : 1.0;
            int lines = 1;
            int longest = 0;
            foreach (string line in t.Replace("\r", "").Split('\n'))
            {
                longest = Math.Max(longest, line.Length);
                lines++;
            }
            return new Dimension((int)Math.Round(longest * 7 * scale), (int)Math.Round((lines - 1) * 16 * scale));
        }

        /// <summary>The window's handle: a number unique to this window (no native window exists).</summary>
        public virtual __Ptr Handle(params __Usual[] args)
        {
            if (_native != IntPtr.Zero)
                return _native;
            if (!_registered)
            {
                VOGUIClasses.Functions.RegisterHandle(_handle, this);
                _registered = true;
            }
            return _handle;
        }

        private bool _registered;

        /// <summary>The native child window made when the window is shown under a native owner (Windows only).</summary>
        private IntPtr _native;

        public virtual __Usual Show(params __Usual[] args)
        {
            Visible = true;
            object o = Arg((object)Owner);
            IntPtr owner = o is Window w ? w._native : o is IntPtr ip ? ip : o is __Ptr pp ? pp.Value : IntPtr.Zero;
            if (_native == IntPtr.Zero && owner != IntPtr.Zero && !(this is DialogWindow) && OperatingSystem.IsWindows() && IsWindow(owner))
            {
                // WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS | WS_CLIPCHILDREN
                _native = CreateWindowExW(0, "STATIC", Caption, 0x56000000, Origin.X, Origin.Y, Size.Width, Size.Height, owner, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                if (_native != IntPtr.Zero)
                    VOGUIClasses.Functions.RegisterHandle(_native, this);
            }
            return __Usual._NIL;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowExW(int exStyle, string className, string windowName, uint style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hWnd);

        public virtual __Usual Hide(params __Usual[] args)
        {
            Visible = false;
            return __Usual._NIL;
        }

        public virtual __Usual SetFocus(params __Usual[] args)
        {
            VOGUIClasses.Functions.SetFocused(this);
            return __Usual._NIL;
        }

        public virtual __Usual Enable(params __Usual[] args)
        {
            Enabled = true;
            return __Usual._NIL;
        }

        public virtual __Usual Disable(params __Usual[] args)
        {
            Enabled = false;
            return __Usual._NIL;
        }

        /// <summary>Closes the window: QueryClose may refuse; then Close and Destroy run.</summary>
        public virtual __Usual EndWindow(params __Usual[] args)
        {
            if (!QueryClose(new Event()))
                return false;
            Close(new Event());
            Destroy();
            return true;
        }

        /// <summary>True once the window is being destroyed (VO's lInDestroy), so handlers can skip their work.</summary>
        protected bool lInDestroy;

        public override __Usual Destroy(params __Usual[] args)
        {
            lInDestroy = true;
            Visible = false;
            Destroyed = true;
            if (_native != IntPtr.Zero)
            {
                DestroyWindow(_native);
                _native = IntPtr.Zero;
            }
            return __Usual._NIL;
        }

        public virtual __Usual Activate(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Deactivate(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Close(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual QueryClose(params __Usual[] args) => true;
        public virtual __Usual Default(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Dispatch(params __Usual[] args) => 0;
        public virtual __Usual Expose(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Resize(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Move(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual FocusChange(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual RePaint(params __Usual[] args) => __Usual._NIL;
        /// <summary>Draws drawing objects on the window; the stand-in has no drawing surface.</summary>
        public virtual __Usual Draw(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual RepaintBoundingBox(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Update(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Center(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ToTop(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Print(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual PostInit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual PreInit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Notify(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Timer(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual RegisterTimer(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual HelpRequest(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DeleteItem(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ToolBarHeightChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ControlFocusChange(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual KeyUp(params __Usual[] args) => __Usual._NIL;

        // Event handlers: the window's code overrides the ones it handles.
        /// <summary>
        /// A click on a button whose name is a method of the window runs that method (how VO ties a
        /// push button to its handler); the window's own ButtonClick runs this first through base.
        /// </summary>
        public virtual __Usual ButtonClick(params __Usual[] args)
        {
            var oEvent = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as ControlEvent : null;
            string cName = oEvent?.Control?.NameSym.ToString();
            if (string.Equals(cName, nameof(ButtonClick), StringComparison.OrdinalIgnoreCase))
                return __Usual._NIL;
            return SendByName(cName);
        }

        /// <summary>
        /// Runs the window's public method of the name that takes no arguments (or a params array of any
        /// element type, handed empty); with lNilArguments a method with parameters is also run, each NIL
        /// (null, its default, or zero) as VO's Send passes them. NIL when the window has no such method.
        /// </summary>
        private __Usual SendByName(string cName, bool lNilArguments = false)
        {
            if (string.IsNullOrEmpty(cName))
                return __Usual._NIL;
            System.Reflection.MethodInfo oWithArguments = null;
            foreach (var m in GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                if (!string.Equals(m.Name, cName, StringComparison.OrdinalIgnoreCase) || m.IsGenericMethodDefinition)
                    continue;
                var p = m.GetParameters();
                if (p.Length == 0)
                    return new __Usual(m.Invoke(this, null));
                if (p.Length == 1 && (p[0].ParameterType == typeof(__Usual[]) || p[0].IsDefined(typeof(ParamArrayAttribute), false)))
                    return new __Usual(m.Invoke(this, new object[] { System.Array.CreateInstance(p[0].ParameterType.GetElementType(), 0) }));
                oWithArguments ??= m;
            }
            if (!lNilArguments || oWithArguments == null)
                return __Usual._NIL;
            var aParameters = oWithArguments.GetParameters();
            var aArguments = new object[aParameters.Length];
            for (int i = 0; i < aParameters.Length; i++)
                aArguments[i] = aParameters[i].HasDefaultValue ? aParameters[i].DefaultValue
                    : aParameters[i].ParameterType.IsValueType ? Activator.CreateInstance(aParameters[i].ParameterType) : null;
            return new __Usual(oWithArguments.Invoke(this, aArguments));
        }

        public virtual __Usual ButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EditChange(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EditFocusChange(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EditScroll(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListBoxClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListBoxSelect(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ComboBoxExEndEdit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ControlNotify(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual CustomControlNotify(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DateTimeSelectionChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual HorizontalScroll(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual VerticalScroll(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual HorizontalSlide(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual VerticalSlide(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual KeyDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseButtonDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseButtonUp(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseDrag(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseMove(params __Usual[] args) => __Usual._NIL;
        /// <summary>
        /// A menu command runs the window's method named by the chosen item's hyper label (how VO ties
        /// a menu or context-menu item to the window that owns the menu).
        /// </summary>
        public virtual __Usual MenuCommand(params __Usual[] args)
        {
            var oEvent = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as MenuCommandEvent : null;
            string cName = oEvent?.NameSym.ToString();
            if (string.Equals(cName, nameof(MenuCommand), StringComparison.OrdinalIgnoreCase))
                return __Usual._NIL;
            return SendByName(cName, true);
        }
        public virtual __Usual MenuInit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MenuSelect(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewColumnClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemChanging(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewSelectionChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemDelete(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemDrag(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemEdit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewKeyDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewMouseButtonDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewMouseButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewItemDelete(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewItemDrag(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewItemEdit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewItemExpanded(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewItemExpanding(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewKeyDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewMouseButtonDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewSelectionChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TreeViewSelectionChanging(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TabSelect(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TabSelectionChanging(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Drop(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DragOver(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DragDrop(params __Usual[] args) => __Usual._NIL;

        /// <summary>The controls created with this window as owner, in creation order.</summary>
        public virtual __Array GetAllChildren(params __Usual[] args)
        {
            var a = new __Array();
            foreach (Control c in Controls)
                a.Add(c);
            return a;
        }

        public virtual Control GetControl(object name)
        {
            string n = ToText(name);
            return Controls.Find(c => string.Equals(c.NameSym.ToString(), n, StringComparison.OrdinalIgnoreCase));
        }

        internal void Register(Control c)
        {
            if (!Controls.Contains(c))
                Controls.Add(c);
        }

        /// <summary>The value of the control named by the symbol (VO DataWindow FieldGet).</summary>
        public virtual __Usual FIELDGET(object name) => GetControl(name)?.Value ?? __Usual._NIL;

        /// <summary>Sets the value of the control named by the symbol (VO DataWindow FieldPut).</summary>
        public virtual __Usual FIELDPUT(object name, __Usual value)
        {
            Control c = GetControl(name);
            if (c != null)
                c.Value = value;
            return value;
        }

        public virtual __Usual FieldGet(object name) => FIELDGET(name);
        public virtual __Usual FieldPut(object name, __Usual value) => FIELDPUT(name, value);

        public virtual void SetPaneSize(object size, object pane)
        {
            _paneSizes[new __Symbol(ToText(pane) ?? "")] = new BoundingBox(new Point(0, 0), Arg(size) as Dimension ?? new Dimension(0, 0));
        }

        public virtual Dimension GetPaneSize(object pane)
            => _paneSizes.TryGetValue(new __Symbol(ToText(pane) ?? ""), out BoundingBox b) ? b.Extent : new Dimension(0, 0);
    }

    public class AppWindow : Window
    {
        public static implicit operator AppWindow(__Usual u) => (AppWindow)__Usual.ToObject(u);

        public AppWindow() { }
        public AppWindow(object owner, object managed = null, object impl = null) : base(owner) { }

        public virtual bool Quit { get; set; }
        public virtual __Usual EnableBorder(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableStatusBar(params __Usual[] args)
        {
            if (StatusBar == null)
                StatusBar = new StatusBar(this);
            return StatusBar;
        }

        public virtual __Usual EnableToolBar(params __Usual[] args) => ToolBar;
        public virtual __Usual EnableHorizontalScroll(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableVerticalScroll(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableSystemMenu(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableMinBox(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableMaxBox(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableHorizontalScrollBar(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableVerticalScrollBar(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EnableOleDropTarget(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Minimize(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Maximize(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Restore(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual StatusMessage(params __Usual[] args)
        {
            if (StatusBar != null && args != null && args.Length > 0)
                StatusBar.Text = XSharp.RT.Functions.AsString(args[0]);
            return __Usual._NIL;
        }
    }

    public class TopAppWindow : AppWindow
    {
        public TopAppWindow() { }
        public TopAppWindow(object owner, object managed = null, object impl = null) : base(owner, managed, impl) { }
    }

    public class ChildAppWindow : AppWindow
    {
        public static implicit operator ChildAppWindow(__Usual u) => (ChildAppWindow)__Usual.ToObject(u);

        public ChildAppWindow() { }
        public ChildAppWindow(object owner, object managed = null, object impl = null) : base(owner, managed, impl) { }
    }

    public class ShellWindow : AppWindow
    {
        public static implicit operator ShellWindow(__Usual u) => (ShellWindow)__Usual.ToObject(u);

        public ShellWindow() { }
        public ShellWindow(object owner) : base(owner) { }

        public virtual __Usual ArrangeChildIcons(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual CascadeChildren(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual TileChildren(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual CloseAll(params __Usual[] args) => __Usual._NIL;
        public virtual Window GetActiveChild(params __Usual[] args) => null;
    }

    public class DialogWindow : Window
    {
        public static implicit operator DialogWindow(__Usual u) => (DialogWindow)__Usual.ToObject(u);

        public DialogWindow() { }

        /// <summary>VO DialogWindow(oOwner, xResourceID, lModal).</summary>
        public DialogWindow(object owner, object resourceID = null, object modal = null) : base(owner, resourceID)
        {
            object m = Arg(modal);
            IsModal = m == null || (m is bool b && b);
        }

        public virtual bool IsModal { get; protected set; } = true;
        public virtual __Usual Result { get; set; }
        /// <summary>The result EndDialog was last given, as a number (VO's nResult).</summary>
        protected int nResult;
        public virtual __Usual Ok(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Cancel(params __Usual[] args) => __Usual._NIL;

        /// <summary>Answers a modal dialog in place of a user when it shows (tests set it); null: it returns at once.</summary>
        public static Action<DialogWindow> Answer { get; set; }

        public override __Usual Show(params __Usual[] args)
        {
            base.Show(args);
            if (IsModal && Answer != null)
                Answer(this);
            return __Usual._NIL;
        }

        /// <summary>Ends the dialog with the given result (default 0).</summary>
        public virtual __Usual EndDialog(params __Usual[] args)
        {
            Result = args != null && args.Length > 0 ? args[0] : (__Usual)0;
            nResult = Result.IsNumeric ? (int)Result : 0;
            Visible = false;
            return Result;
        }

        /// <summary>Shows the dialog modally and gives its result.</summary>
        public virtual __Usual ExecModal(params __Usual[] args)
        {
            Show(args);
            return Result;
        }

        public virtual __Usual ShowModal(params __Usual[] args)
        {
            Show(args);
            return Result;
        }
    }

    public class DataWindow : ChildAppWindow
    {
        public static implicit operator DataWindow(__Usual u) => (DataWindow)__Usual.ToObject(u);

        public DataWindow() { }

        /// <summary>VO DataWindow(oOwner, oSource, nResourceID, nDialogStyle).</summary>
        public DataWindow(object owner, object source = null, object resourceID = null, object dialogStyle = null) : base(owner)
        {
            ResourceID = Arg(resourceID);
            Server = Arg(source);
        }

        public virtual object Server { get; set; }
        public virtual __Usual ViewAs(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ViewForm(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ViewTable(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Use(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Result { get; set; }
        public virtual __Usual Ok(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Cancel(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EndDialog(params __Usual[] args)
        {
            Result = args != null && args.Length > 0 ? args[0] : (__Usual)0;
            Visible = false;
            return Result;
        }
    }

    public class DataDialog : DataWindow
    {
        public DataDialog() { }
        public DataDialog(object owner, object source = null, object resourceID = null, object dialogStyle = null) : base(owner, source, resourceID, dialogStyle) { }
    }

    /// <summary>A window split into panes, each pane holding a client window.</summary>
    public class SplitWindow : ChildAppWindow
    {
        public static implicit operator SplitWindow(__Usual u) => (SplitWindow)__Usual.ToObject(u);

        private readonly Dictionary<int, Window> _panes = new Dictionary<int, Window>();
        private readonly Dictionary<int, Dimension> _paneSizes = new Dictionary<int, Dimension>();

        public SplitWindow() { }

        public SplitWindow(object owner, object horizontalDrag = null, object verticalDrag = null, object alignment = null) : base(owner) { }

        public virtual Dimension Layout { get; set; } = new Dimension(1, 1);

        /// <summary>VO's protected oSplitView: the view holding the panes (the window itself here).</summary>
        protected object oSplitView => this;
        public virtual Dimension SplitBarSize { get; set; } = new Dimension(4, 4);
        public virtual Brush SplitBarBackground { get; set; }
        public virtual int DeferPaintCount { get; set; }

        /// <summary>SetPaneClient(oWindow, nPane).</summary>
        public virtual __Usual SetPaneClient(params __Usual[] args)
        {
            _panes[ToInt(Arg(args, 1), 1)] = Arg(args, 0) as Window;
            return __Usual._NIL;
        }

        public virtual Window GetPaneClient(object pane) => _panes.TryGetValue(ToInt(pane, 1), out Window w) ? w : null;

        public new __Usual SetPaneSize(object size, object pane)
        {
            _paneSizes[ToInt(pane, 1)] = Arg(size) as Dimension ?? new Dimension(0, 0);
            return __Usual._NIL;
        }

        public new Dimension GetPaneSize(object pane) => _paneSizes.TryGetValue(ToInt(pane, 1), out Dimension d) ? d : new Dimension(0, 0);

        /// <summary>Lays the panes out again after a size change (nothing is drawn here).</summary>
        public virtual __Usual __ResizeSplitView(params __Usual[] args) => __Usual._NIL;

        public virtual __Usual HidePane(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ShowPane(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ChangeBackground(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DeferPaint(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EndPaint(params __Usual[] args) => __Usual._NIL;
    }
}
