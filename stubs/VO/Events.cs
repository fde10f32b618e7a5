// Stand-in for the VO GUI event classes (Event, ControlEvent, MenuCommandEvent, MenuInitEvent, ResizeEvent, MouseEvent,
// KeyEvent, ScrollEvent, FocusChangeEvent, the list/tree view events): they carry what the window's
// handler reads. The stand-in raises them only when the code calls a handler itself, except a list view's
// ListViewItemChanged (see ListView.SelectItem) and the messages posted to a window (see GuiFunctions.cs).
using System;
using XSharp;

namespace VO
{
    public class Event : VObject
    {
        public static implicit operator Event(__Usual u) => (Event)__Usual.ToObject(u);

        public Event() { }

        public Event(object hWnd, object message = null, object wParam = null, object lParam = null, object window = null)
        {
            this.hWnd = Arg(hWnd) is IntPtr p ? p : IntPtr.Zero;
            Message = (uint)ToInt(message);
            this.wParam = (uint)ToInt(wParam);
            this.lParam = Arg(lParam) is IntPtr l ? l : (IntPtr)ToInt(lParam);
            Window = Arg(window) as Window;
        }

        public virtual IntPtr hWnd { get; set; }
        public virtual uint Message { get; set; }
        public virtual uint uMsg { get => Message; set => Message = value; }
        public virtual uint wParam { get; set; }
        /// <summary>The message's LPARAM: pointer-sized, as it may point at the notification's data.</summary>
        public virtual IntPtr lParam { get; set; }
        public virtual Window Window { get; set; }
        public virtual object oWindow => Window;
        public virtual int Result { get; set; }
    }

    public class ControlEvent : Event
    {
        public ControlEvent() { }

        public ControlEvent(object hWnd, object message, object wParam, object lParam, object window = null)
            : base(hWnd, message, wParam, lParam, window)
        {
        }

        public ControlEvent(Control control)
        {
            Control = control;
            Window = control == null ? null : __Usual.ToObject(control.Owner) as Window;
        }

        public virtual Control Control { get; set; }
        public virtual __Symbol NameSym => Control?.NameSym ?? default;
        public virtual string Name => NameSym.ToString();
    }

    public class ControlNotifyEvent : ControlEvent
    {
        public ControlNotifyEvent() { }
        public ControlNotifyEvent(Control control) : base(control) { }
        public virtual uint NotifyCode { get; set; }
    }

    public class MenuCommandEvent : Event
    {
        public MenuCommandEvent() { }

        public MenuCommandEvent(Menu menu, int itemID, Window window = null)
        {
            Menu = menu;
            ItemID = itemID;
            Window = window;
        }

        public virtual Menu Menu { get; set; }
        public virtual int ItemID { get; set; }
        public virtual __Symbol NameSym => Menu?.GetItemSymbol(ItemID) ?? default;
        public virtual string Name => NameSym.ToString();
        public virtual HyperLabel HyperLabel => Menu?.HyperLabel(ItemID);
    }

    public class MenuSelectEvent : MenuCommandEvent
    {
    }

    /// <summary>A menu about to open: VO sends MenuInit with it to the window the menu belongs to.</summary>
    public class MenuInitEvent : Event
    {
        public MenuInitEvent() { }

        public MenuInitEvent(Menu menu, Window window = null)
        {
            Menu = menu;
            Window = window;
        }

        public virtual Menu Menu { get; set; }
    }

    public class ResizeEvent : Event
    {
        public ResizeEvent() { }

        public ResizeEvent(Dimension size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public virtual int Width { get; set; }
        public virtual int Height { get; set; }
        public virtual Dimension Size => new Dimension(Width, Height);
    }

    public class MoveEvent : Event
    {
        public virtual Point Origin { get; set; } = new Point(0, 0);
    }

    public class ExposeEvent : Event
    {
        public virtual BoundingBox ExposedArea { get; set; } = new BoundingBox();
    }

    public class MouseEvent : Event
    {
        public virtual Point Position { get; set; } = new Point(0, 0);
        public virtual int ButtonID { get; set; }
        public virtual int Height => Position.Y;
        public virtual int Width => Position.X;
        public virtual bool IsLeftButton => ButtonID == 1;
        public virtual bool IsRightButton => ButtonID == 2;
        public virtual bool IsControlButton { get; set; }
        public virtual bool IsShiftButton { get; set; }
    }

    public class KeyEvent : Event
    {
        public KeyEvent() { }

        public KeyEvent(int keyCode)
        {
            KeyCode = keyCode;
        }

        public virtual int KeyCode { get; set; }
        public virtual string ASCIIChar => ((char)KeyCode).ToString();
        public virtual bool IsAltPressed { get; set; }
        public virtual bool IsControlPressed { get; set; }
        public virtual bool IsShiftPressed { get; set; }
        public virtual int RepeatCount { get; set; } = 1;
        public virtual bool SystemKey { get; set; }
    }

    public class ScrollEvent : ControlEvent
    {
        public ScrollEvent() { }
        public ScrollEvent(Control control) : base(control) { }
        public virtual int Position { get; set; }
        public virtual int OldPosition { get; set; }
        public virtual int Type { get; set; }
        public virtual bool IsWindowScroll { get; set; }
        public virtual ScrollBar ScrollBar => Control as ScrollBar;
    }

    public class SliderEvent : ScrollEvent
    {
    }

    public class FocusChangeEvent : Event
    {
        public virtual bool GotFocus { get; set; }
    }

    /// <summary>A control got or lost the focus.</summary>
    public class ControlFocusChangeEvent : ControlEvent
    {
        public ControlFocusChangeEvent() { }
        public ControlFocusChangeEvent(Control control, bool gotFocus) : base(control) { GotFocus = gotFocus; }
        public virtual bool GotFocus { get; set; }
    }

    public class EditFocusChangeEvent : ControlEvent
    {
        public EditFocusChangeEvent() { }
        public EditFocusChangeEvent(Control control, bool gotFocus) : base(control) { GotFocus = gotFocus; }
        public virtual bool GotFocus { get; set; }
    }

    public class ListViewItemEvent : ControlEvent
    {
        public ListViewItemEvent() { }
        public ListViewItemEvent(ListView control, ListViewItem item) : base(control) { ListViewItem = item; }
        public virtual ListViewItem ListViewItem { get; set; }
        public virtual int KeyCode { get; set; }
        public virtual ListView ListView => Control as ListView;
    }

    public class ListViewColumnClickEvent : ControlEvent
    {
        public virtual ListViewColumn ListViewColumn { get; set; }
    }

    public class ListViewMouseEvent : ListViewItemEvent
    {
        public virtual Point Position { get; set; } = new Point(0, 0);
        public virtual int ButtonID { get; set; }
    }

    public class ListViewDragEvent : ListViewMouseEvent
    {
    }

    public class ListViewEditEvent : ListViewItemEvent
    {
        public virtual string EditText { get; set; }
    }

    public class ListViewKeyEvent : ListViewItemEvent
    {
    }

    public class TreeViewSelectionEvent : ControlEvent
    {
        public TreeViewSelectionEvent() { }

        public TreeViewSelectionEvent(TreeView control, TreeViewItem newItem, TreeViewItem oldItem) : base(control)
        {
            NewTreeViewItem = newItem;
            OldTreeViewItem = oldItem;
        }

        public virtual TreeViewItem NewTreeViewItem { get; set; }
        public virtual TreeViewItem OldTreeViewItem { get; set; }
        public virtual TreeViewItem TreeViewItem => NewTreeViewItem;
        public virtual TreeView TreeView => Control as TreeView;
    }

    public class TreeViewItemEvent : ControlEvent
    {
        public TreeViewItemEvent() { }
        public TreeViewItemEvent(TreeView control, TreeViewItem item) : base(control) { TreeViewItem = item; }
        public virtual TreeViewItem TreeViewItem { get; set; }
        public virtual TreeView TreeView => Control as TreeView;
    }

    public class TreeViewMouseEvent : TreeViewItemEvent
    {
        public virtual Point Position { get; set; } = new Point(0, 0);
        public virtual int ButtonID { get; set; }
        public virtual bool IsLeftButton => ButtonID == 1;
        public virtual bool IsRightButton => ButtonID == 2;
    }

    public class TreeViewDragEvent : TreeViewMouseEvent
    {
    }

    public class TreeViewEditEvent : TreeViewItemEvent
    {
        public virtual string EditText { get; set; }
        public virtual bool EditBeginning { get; set; }
        public virtual bool EditEnding => !EditBeginning;
    }

    public class TreeViewExpandedEvent : TreeViewItemEvent
    {
        public virtual bool Expanded { get; set; }
    }

    public class TreeViewKeyEvent : TreeViewItemEvent
    {
        public virtual int KeyCode { get; set; }
    }

    public class DateTimeSelectionEvent : ControlEvent
    {
        public virtual DateTime SelectedDate { get; set; }
    }

    public class ComboBoxExEndEditEvent : ControlEvent
    {
    }
}
