// Stand-in for the VO GUI event classes (Event, ControlEvent, MenuCommandEvent, ResizeEvent, MouseEvent,
// KeyEvent, ScrollEvent, FocusChangeEvent, the list/tree view events): they carry what the window's
// handler reads. The stand-in raises them only when the code calls a handler itself.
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
            this.lParam = ToInt(lParam);
            Window = Arg(window) as Window;
        }

        public IntPtr hWnd { get; set; }
        public uint Message { get; set; }
        public uint uMsg { get => Message; set => Message = value; }
        public uint wParam { get; set; }
        public int lParam { get; set; }
        public Window Window { get; set; }
        public object oWindow => Window;
        public int Result { get; set; }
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

        public Control Control { get; set; }
        public __Symbol NameSym => Control?.NameSym ?? default;
        public string Name => NameSym.ToString();
    }

    public class ControlNotifyEvent : ControlEvent
    {
        public ControlNotifyEvent() { }
        public ControlNotifyEvent(Control control) : base(control) { }
        public uint NotifyCode { get; set; }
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

        public Menu Menu { get; set; }
        public int ItemID { get; set; }
        public __Symbol NameSym => Menu?.GetItemSymbol(ItemID) ?? default;
        public string Name => NameSym.ToString();
        public HyperLabel HyperLabel => Menu?.HyperLabel(ItemID);
    }

    public class MenuSelectEvent : MenuCommandEvent
    {
    }

    public class ResizeEvent : Event
    {
        public ResizeEvent() { }

        public ResizeEvent(Dimension size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public Dimension Size => new Dimension(Width, Height);
    }

    public class MoveEvent : Event
    {
        public Point Origin { get; set; } = new Point(0, 0);
    }

    public class ExposeEvent : Event
    {
        public BoundingBox ExposedArea { get; set; } = new BoundingBox();
    }

    public class MouseEvent : Event
    {
        public Point Position { get; set; } = new Point(0, 0);
        public int ButtonID { get; set; }
        public int Height => Position.Y;
        public int Width => Position.X;
        public bool IsLeftButton => ButtonID == 1;
        public bool IsRightButton => ButtonID == 2;
        public bool IsControlButton { get; set; }
        public bool IsShiftButton { get; set; }
    }

    public class KeyEvent : Event
    {
        public KeyEvent() { }

        public KeyEvent(int keyCode)
        {
            KeyCode = keyCode;
        }

        public int KeyCode { get; set; }
        public string ASCIIChar => ((char)KeyCode).ToString();
        public bool IsAltPressed { get; set; }
        public bool IsControlPressed { get; set; }
        public bool IsShiftPressed { get; set; }
        public int RepeatCount { get; set; } = 1;
        public bool SystemKey { get; set; }
    }

    public class ScrollEvent : ControlEvent
    {
        public ScrollEvent() { }
        public ScrollEvent(Control control) : base(control) { }
        public int Position { get; set; }
        public int OldPosition { get; set; }
        public int Type { get; set; }
        public bool IsWindowScroll { get; set; }
        public ScrollBar ScrollBar => Control as ScrollBar;
    }

    public class SliderEvent : ScrollEvent
    {
    }

    public class FocusChangeEvent : Event
    {
        public bool GotFocus { get; set; }
    }

    public class EditFocusChangeEvent : ControlEvent
    {
        public EditFocusChangeEvent() { }
        public EditFocusChangeEvent(Control control, bool gotFocus) : base(control) { GotFocus = gotFocus; }
        public bool GotFocus { get; set; }
    }

    public class ListViewItemEvent : ControlEvent
    {
        public ListViewItemEvent() { }
        public ListViewItemEvent(ListView control, ListViewItem item) : base(control) { ListViewItem = item; }
        public ListViewItem ListViewItem { get; set; }
        public int KeyCode { get; set; }
        public ListView ListView => Control as ListView;
    }

    public class ListViewColumnClickEvent : ControlEvent
    {
        public ListViewColumn ListViewColumn { get; set; }
    }

    public class ListViewMouseEvent : ListViewItemEvent
    {
        public Point Position { get; set; } = new Point(0, 0);
        public int ButtonID { get; set; }
    }

    public class ListViewDragEvent : ListViewMouseEvent
    {
    }

    public class ListViewEditEvent : ListViewItemEvent
    {
        public string EditText { get; set; }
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

        public TreeViewItem NewTreeViewItem { get; set; }
        public TreeViewItem OldTreeViewItem { get; set; }
        public TreeViewItem TreeViewItem => NewTreeViewItem;
        public TreeView TreeView => Control as TreeView;
    }

    public class TreeViewItemEvent : ControlEvent
    {
        public TreeViewItemEvent() { }
        public TreeViewItemEvent(TreeView control, TreeViewItem item) : base(control) { TreeViewItem = item; }
        public TreeViewItem TreeViewItem { get; set; }
        public TreeView TreeView => Control as TreeView;
    }

    public class TreeViewMouseEvent : TreeViewItemEvent
    {
        public Point Position { get; set; } = new Point(0, 0);
        public int ButtonID { get; set; }
        public bool IsLeftButton => ButtonID == 1;
        public bool IsRightButton => ButtonID == 2;
    }

    public class TreeViewDragEvent : TreeViewMouseEvent
    {
    }

    public class TreeViewEditEvent : TreeViewItemEvent
    {
        public string EditText { get; set; }
        public bool EditBeginning { get; set; }
        public bool EditEnding => !EditBeginning;
    }

    public class TreeViewExpandedEvent : TreeViewItemEvent
    {
        public bool Expanded { get; set; }
    }

    public class TreeViewKeyEvent : TreeViewItemEvent
    {
        public int KeyCode { get; set; }
    }

    public class DateTimeSelectionEvent : ControlEvent
    {
        public DateTime SelectedDate { get; set; }
    }

    public class ComboBoxExEndEditEvent : ControlEvent
    {
    }
}
