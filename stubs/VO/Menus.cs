// Stand-in for the VO GUI menus, tool bars, the standard dialogs (OpenDialog, SaveAsDialog,
// StandardFolderDialog) and message boxes (TextBox, ErrorBox, WarningBox, InfoBox), and the App object.
// Menus and tool bars keep their items and states. A dialog or box shown here has no screen to ask:
// Show returns at once with no file chosen and the box's default answer.
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;

namespace VO
{
    public class Menu : VObject
    {
        public static implicit operator Menu(__Usual u) => (Menu)__Usual.ToObject(u);

        private static long _nextHandle = 0x400000;
        private readonly IntPtr _handle = (IntPtr)System.Threading.Interlocked.Increment(ref _nextHandle);

        internal sealed class Item
        {
            public int ID;
            public string Text;
            public Menu SubMenu;
            public bool Enabled = true;
            public bool Checked;
            public HyperLabel HyperLabel;
        }

        internal readonly List<Item> Items = new List<Item>();

        public Menu()
        {
            hMenu = _handle;
        }

        public Menu(object resourceID) : this()
        {
            ResourceID = Arg(resourceID);
        }

        /// <summary>The menu's handle (VO's protected hMenu).</summary>
        protected __Ptr hMenu { get; set; }

        public object ResourceID { get; }
        public ToolBar ToolBar { get; set; }
        public object Accelerator { get; set; }
        public int ItemCount => Items.Count;
        public __Ptr Handle(params __Usual[] args) => _handle;

        private Item Find(object id)
        {
            object o = Arg(id);
            if (o is __Symbol || o is string)
            {
                string n = ToText(o);
                return AllItems().FirstOrDefault(i => i.HyperLabel != null && string.Equals(i.HyperLabel.Name, n, StringComparison.OrdinalIgnoreCase));
            }
            int n2 = ToInt(o);
            return AllItems().FirstOrDefault(i => i.ID == n2);
        }

        private IEnumerable<Item> AllItems()
        {
            foreach (Item i in Items)
            {
                yield return i;
                if (i.SubMenu != null)
                    foreach (Item s in i.SubMenu.AllItems())
                        yield return s;
            }
        }

        /// <summary>AppendItem(nItemID | oSubMenu, cText | oSubMenu, ...): adds an item, a separator (-1) or a sub-menu.</summary>
        public virtual __Usual AppendItem(params __Usual[] args)
        {
            object id = Arg(args, 0), text = Arg(args, 1), hyperLabel = Arg(args, 2);
            var item = new Item();
            object i = Arg(id);
            if (i is Menu sub)
            {
                item.SubMenu = sub;
                item.Text = ToText(text);
            }
            else
            {
                item.ID = ToInt(i);
                if (Arg(text) is Menu sub2)
                    item.SubMenu = sub2;
                else
                    item.Text = ToText(text);
            }
            item.HyperLabel = Arg(hyperLabel) as HyperLabel;
            Items.Add(item);
            return true;
        }

        public virtual __Usual InsertItem(params __Usual[] args)
        {
            object id = Arg(args, 0), text = Arg(args, 1), beforeID = Arg(args, 2);
            AppendItem(new __Usual(id), new __Usual(text));
            Item added = Items[Items.Count - 1];
            Item before = Find(beforeID);
            if (before != null && Items.Contains(before))
            {
                Items.RemoveAt(Items.Count - 1);
                Items.Insert(Items.IndexOf(before), added);
            }
            return true;
        }

        public __Usual DeleteItem(object id)
        {
            Item i = Find(id);
            return i != null && Items.Remove(i);
        }

        public __Usual RegisterItem(object id, object hyperLabel = null, object menu = null, object position = null)
        {
            Item i = Find(id);
            if (i == null)
            {
                i = new Item { ID = ToInt(id) };
                Items.Add(i);
            }
            i.HyperLabel = Arg(hyperLabel) as HyperLabel;
            return true;
        }

        public __Usual UnregisterItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.HyperLabel = null;
            return i != null;
        }

        /// <summary>The menu this one hangs under.</summary>
        public Menu Parent { get; private set; }

        public __Usual SetParent(object parent)
        {
            Parent = Arg(parent) as Menu;
            return __Usual._NIL;
        }

        internal readonly List<Menu> ChildMenus = new List<Menu>();

        public __Usual AddChild(object child)
        {
            if (Arg(child) is Menu m && !ChildMenus.Contains(m))
                ChildMenus.Add(m);
            return __Usual._NIL;
        }

        public __Usual EnableItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Enabled = true;
            return i != null;
        }

        public __Usual DisableItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Enabled = false;
            return i != null;
        }

        public __Usual CheckItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Checked = true;
            return i != null;
        }

        public __Usual UncheckItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Checked = false;
            return i != null;
        }

        public bool IsItemEnabled(object id) => Find(id)?.Enabled ?? false;
        public bool IsItemChecked(object id) => Find(id)?.Checked ?? false;

        public __Usual SetItemText(object id, object text)
        {
            Item i = Find(id);
            if (i != null) i.Text = ToText(text);
            return i != null;
        }

        public string GetItemText(object id) => Find(id)?.Text ?? "";
        public HyperLabel HyperLabel(object id) => Find(id)?.HyperLabel;
        public __Symbol GetItemSymbol(object id) => Find(id)?.HyperLabel?.NameSym ?? default;
        public int GetItemID(object name) => Find(name)?.ID ?? 0;
        public Menu GetSubMenu(object id) => Find(id)?.SubMenu;

        /// <summary>Shows the menu as a pop-up: no screen to choose on, so nothing is chosen.</summary>
        public __Usual ShowAsPopup(params __Usual[] args) => 0;
        public __Usual SetAutoUpdate(params __Usual[] args) => __Usual._NIL;
        public __Usual PostInit(params __Usual[] args) => __Usual._NIL;
    }

    public class SystemMenu : Menu
    {
        public SystemMenu() { }
        public SystemMenu(object owner) { }
    }

    public class ToolBar : Control
    {
        public static implicit operator ToolBar(__Usual u) => (ToolBar)__Usual.ToObject(u);

        private readonly List<(int ButtonID, int MenuID, bool Enabled, bool Pressed, string Text)> _buttons = new List<(int, int, bool, bool, string)>();

        public ToolBar() { }
        public ToolBar(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        public Dimension ButtonSize { get; set; } = new Dimension(16, 16);
        public bool ButtonStyle { get; set; }
        public int Rows { get; set; } = 1;
        public bool ShowButtonText { get; set; }
        public ImageList ImageList { get; set; }
        public bool Flat { get; set; }
        public int ButtonCount => _buttons.Count;

        /// <summary>AppendItem(nButtonID, nMenuItemID, oBitmap, nPosition, cText, ...).</summary>
        public virtual __Usual AppendItem(params __Usual[] args)
        {
            _buttons.Add((ToInt(Arg(args, 0)), ToInt(Arg(args, 1)), true, false, ToText(Arg(args, 4))));
            return true;
        }

        public __Usual AddSubToolBarBand(params __Usual[] args) => true;
        public __Usual AppendSubItem(params __Usual[] args) => true;
        public __Usual AddBand(params __Usual[] args) => true;

        private __Usual SetState(object menuID, bool? enabled, bool? pressed)
        {
            int id = ToInt(menuID);
            bool found = false;
            for (int i = 0; i < _buttons.Count; i++)
            {
                if (_buttons[i].MenuID != id) continue;
                var b = _buttons[i];
                _buttons[i] = (b.ButtonID, b.MenuID, enabled ?? b.Enabled, pressed ?? b.Pressed, b.Text);
                found = true;
            }
            return found;
        }

        public __Usual EnableItem(object menuID) => SetState(menuID, true, null);
        public __Usual DisableItem(object menuID) => SetState(menuID, false, null);
        public __Usual PressItem(object menuID) => SetState(menuID, null, true);
        public __Usual UnPressItem(object menuID) => SetState(menuID, null, false);
        public __Usual ClickItem(object menuID) => SetState(menuID, null, true);
        public __Usual UnClickItem(object menuID) => SetState(menuID, null, false);
        public bool IsItemEnabled(object menuID) => _buttons.Any(b => b.MenuID == ToInt(menuID) && b.Enabled);
        public bool IsItemPressed(object menuID) => _buttons.Any(b => b.MenuID == ToInt(menuID) && b.Pressed);

        public __Usual DeleteItem(object menuID)
        {
            int id = ToInt(menuID);
            return _buttons.RemoveAll(b => b.MenuID == id) > 0;
        }

        public __Usual AddTipText(params __Usual[] args) => __Usual._NIL;

        /// <summary>The handle of the tool bar band with the name: the tool bar's own (it has one band).</summary>
        public __Ptr __FindToolBarHandle(object bandName) => Handle();
        public __Usual SetState(params __Usual[] args) => __Usual._NIL;
    }

    /// <summary>Base of the standard file dialogs.</summary>
    public class StandardFileDialog : VObject
    {
        private readonly List<(string Filter, string Description)> _filters = new List<(string, string)>();

        public StandardFileDialog() { }

        public StandardFileDialog(object owner, object fileName = null)
        {
            Owner = Arg(owner);
            InitialFileName = ToText(fileName) ?? "";
        }

        public object Owner { get; }
        public string InitialFileName { get; set; } = "";
        public string InitialDirectory { get; set; } = "";
        public string Caption { get; set; } = "";
        public string DefExt { get; set; } = "";
        public bool NoPathCheck { get; set; }
        public uint Flags { get; set; }
        public int FilterIndex { get; set; }

        /// <summary>The chosen file (or files, an array, with multi-select); nothing is chosen without a screen.</summary>
        public __Usual FileName { get; protected set; } = "";
        public string Result { get; protected set; } = "";

        public __Usual SetFilter(object filter, object description = null, object index = null)
        {
            object f = Arg(filter);
            if (f is __Array fa)
            {
                __Array da = Arg(description) as __Array;
                for (int i = 0; i < fa.Length; i++)
                    _filters.Add(((string)fa[i], da != null && i < da.Length ? (string)da[i] : ""));
            }
            else
            {
                _filters.Add((ToText(f) ?? "", ToText(description) ?? ""));
            }
            FilterIndex = ToInt(index, 1);
            return __Usual._NIL;
        }

        public __Usual SetStyle(object style, object enable = null)
        {
            uint s = (uint)ToInt(style);
            if (!(Arg(enable) is bool b) || b) Flags |= s; else Flags &= ~s;
            return __Usual._NIL;
        }

        /// <summary>Shows the dialog: without a screen it returns false (cancelled) and FileName stays empty.</summary>
        public virtual bool Show(params __Usual[] args) => false;
    }

    public class OpenDialog : StandardFileDialog
    {
        public OpenDialog() { }
        public OpenDialog(object owner, object fileName = null) : base(owner, fileName) { }
    }

    public class SaveAsDialog : StandardFileDialog
    {
        public SaveAsDialog() { }
        public SaveAsDialog(object owner, object fileName = null) : base(owner, fileName) { }
    }

    public class StandardFolderDialog : VObject
    {
        public StandardFolderDialog() { }

        public StandardFolderDialog(object owner, object caption = null, object startFolder = null, object flags = null)
        {
            Owner = Arg(owner);
            Caption = ToText(caption) ?? "";
            StartFolder = ToText(startFolder) ?? "";
        }

        public object Owner { get; }
        public string Caption { get; set; } = "";
        public string StartFolder { get; set; } = "";

        /// <summary>The chosen folder; empty when none was chosen (always, without a screen).</summary>
        public string Result { get; protected set; } = "";
        public string FolderName => Result;

        public virtual bool Show(params __Usual[] args) => false;
    }

    /// <summary>A message box (VO TextBox(oOwner, cCaption, cText, kType)); Show gives the button chosen.</summary>
    public class TextBox : VObject
    {
        public TextBox() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public TextBox(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3)) { }

        public TextBox(object owner, object caption = null, object text = null, object type = null)
        {
            Owner = Arg(owner);
            Caption = ToText(caption) ?? "";
            Text = ToText(text) ?? "";
            Type = (uint)ToInt(type);
        }

        public object Owner { get; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public uint Type { get; set; }
        public uint Beep { get; set; }

        /// <summary>Without a screen, the box takes its default button (the first): OK or Yes (IDOK 1, IDYES 6), or Abort/Retry.</summary>
        public virtual __Usual Show(params __Usual[] args)
        {
            Console.Error.WriteLine("[" + GetType().Name + "] " + Caption + ": " + Text);
            switch (Type & 0x0F)
            {
                case 1: return VOGUIClasses.Functions.BOXREPLYOKAY;      // OK/Cancel
                case 2: return VOGUIClasses.Functions.BOXREPLYABORT;     // Abort/Retry/Ignore
                case 3: return VOGUIClasses.Functions.BOXREPLYYES;       // Yes/No/Cancel
                case 4: return VOGUIClasses.Functions.BOXREPLYYES;       // Yes/No
                case 5: return VOGUIClasses.Functions.BOXREPLYRETRY;     // Retry/Cancel
                default: return VOGUIClasses.Functions.BOXREPLYOKAY;
            }
        }
    }

    public class ErrorBox : TextBox
    {
        public ErrorBox() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public ErrorBox(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1)) { }
        public ErrorBox(object owner, object text = null) : base(owner, "Error", text is Error e ? e.Description : text, 0x10) { }
    }

    public class WarningBox : TextBox
    {
        public WarningBox() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public WarningBox(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2)) { }
        public WarningBox(object owner, object caption = null, object text = null) : base(owner, caption, text, 0x30) { }
    }

    public class InfoBox : TextBox
    {
        public InfoBox() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public InfoBox(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2)) { }
        public InfoBox(object owner, object caption = null, object text = null) : base(owner, caption, text, 0x40) { }
    }

    /// <summary>A VO runtime error object as the code fills and shows it.</summary>
    public class Error : VObject
    {
        public Error() { }

        public Error(object description)
        {
            Description = ToText(description) ?? "";
        }

        public string Description { get; set; } = "";
        public string SubSystem { get; set; } = "";
        public int Gencode { get; set; }
        public int SubCode { get; set; }
        public __Usual Args { get; set; }
        public __Symbol FuncSym { get; set; }
        public __Usual Throw(params __Usual[] args) => throw new InvalidOperationException(Description);
    }

    /// <summary>The running application (VO App object): Exec runs the message loop; here it returns at once.</summary>
    public class App : VObject
    {
        public App() { }

        public __Usual Exec(params __Usual[] args) => __Usual._NIL;
        public __Usual Quit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Start(params __Usual[] args) => __Usual._NIL;
        public __Ptr Handle(params __Usual[] args) => IntPtr.Zero;
        public string Name { get; set; } = "";
        public __Usual BeginWait(params __Usual[] args) => __Usual._NIL;
        public __Usual EndWait(params __Usual[] args) => __Usual._NIL;
    }
}
