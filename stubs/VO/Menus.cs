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
            public bool Default;
            public HyperLabel HyperLabel;
        }

        internal readonly List<Item> Items = new List<Item>();

        private static readonly Dictionary<IntPtr, WeakReference<Menu>> _byHandle = new Dictionary<IntPtr, WeakReference<Menu>>();

        public Menu()
        {
            hMenu = _handle;
            lock (_byHandle)
                _byHandle[_handle] = new WeakReference<Menu>(this);
        }

        /// <summary>The stand-in menu of the handle (the Win32 menu functions answer from it); null for any other handle.</summary>
        internal static Menu FromHandle(IntPtr handle)
        {
            lock (_byHandle)
                return _byHandle.TryGetValue(handle, out var r) && r.TryGetTarget(out var m) ? m : null;
        }

        /// <summary>The item at the position (byPosition) or of the id, null when there is none.</summary>
        internal Item ItemAt(uint item, bool byPosition) =>
            byPosition ? (item < Items.Count ? Items[(int)item] : null) : AllItems().FirstOrDefault(i => i.SubMenu == null && i.ID == item);

        /// <summary>Takes the item at the position (byPosition) or of the id out of this menu or the sub-menu that holds it; false when there is none.</summary>
        internal bool RemoveItemAt(uint item, bool byPosition)
        {
            Item i = ItemAt(item, byPosition);
            return i != null && Remove(i);
        }

        private bool Remove(Item item) => Items.Remove(item) || Items.Any(i => i.SubMenu != null && i.SubMenu.Remove(item));

        public Menu(object resourceID) : this()
        {
            ResourceID = Arg(resourceID);
        }

        /// <summary>The menu's handle (VO's protected hMenu).</summary>
        protected __Ptr hMenu { get; set; }

        public virtual object ResourceID { get; }
        public virtual ToolBar ToolBar { get; set; }
        public virtual object Accelerator { get; set; }
        public virtual int ItemCount => Items.Count;
        public virtual __Ptr Handle(params __Usual[] args) => _handle;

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
                else if (Arg(text) is HyperLabel label)
                {
                    // A hyper label as the new item names its command and gives its caption.
                    item.HyperLabel = label;
                    item.Text = label.Caption;
                }
                else
                    item.Text = ToText(text);
            }
            item.HyperLabel = Arg(hyperLabel) as HyperLabel ?? item.HyperLabel;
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

        public virtual __Usual DeleteItem(object id)
        {
            Item i = Find(id);
            return i != null && Items.Remove(i);
        }

        public virtual __Usual RegisterItem(object id, object hyperLabel = null, object menu = null, object position = null)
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

        public virtual __Usual UnregisterItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.HyperLabel = null;
            return i != null;
        }

        /// <summary>The menu this one hangs under.</summary>
        public virtual Menu Parent { get; private set; }

        public virtual __Usual SetParent(object parent)
        {
            Parent = Arg(parent) as Menu;
            return __Usual._NIL;
        }

        internal readonly List<Menu> ChildMenus = new List<Menu>();

        public virtual __Usual AddChild(object child)
        {
            if (Arg(child) is Menu m && !ChildMenus.Contains(m))
                ChildMenus.Add(m);
            return __Usual._NIL;
        }

        public virtual __Usual EnableItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Enabled = true;
            return i != null;
        }

        public virtual __Usual DisableItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Enabled = false;
            return i != null;
        }

        public virtual __Usual CheckItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Checked = true;
            return i != null;
        }

        public virtual __Usual UncheckItem(object id)
        {
            Item i = Find(id);
            if (i != null) i.Checked = false;
            return i != null;
        }

        public virtual bool IsItemEnabled(object id) => Find(id)?.Enabled ?? false;
        public virtual bool IsItemChecked(object id) => Find(id)?.Checked ?? false;

        public virtual __Usual SetItemText(object id, object text)
        {
            Item i = Find(id);
            if (i != null) i.Text = ToText(text);
            return i != null;
        }

        public virtual string GetItemText(object id) => Find(id)?.Text ?? "";
        public virtual HyperLabel HyperLabel(object id) => Find(id)?.HyperLabel;
        public virtual __Symbol GetItemSymbol(object id) => Find(id)?.HyperLabel?.NameSym ?? default;
        public virtual int GetItemID(object name) => Find(name)?.ID ?? 0;
        public virtual Menu GetSubMenu(object id) => Find(id)?.SubMenu;

        /// <summary>Shows the menu as a pop-up: no screen to choose on, so nothing is chosen.</summary>
        public virtual __Usual ShowAsPopup(params __Usual[] args) => 0;
        public virtual __Usual SetAutoUpdate(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual PostInit(params __Usual[] args) => __Usual._NIL;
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

        public virtual Dimension ButtonSize { get; set; } = new Dimension(16, 16);
        public virtual bool ButtonStyle { get; set; }
        public virtual int Rows { get; set; } = 1;
        public virtual bool ShowButtonText { get; set; }
        public virtual ImageList ImageList { get; set; }
        public virtual bool Flat { get; set; }
        public virtual int ButtonCount => _buttons.Count;

        /// <summary>AppendItem(nButtonID, nMenuItemID, oBitmap, nPosition, cText, ...).</summary>
        public virtual __Usual AppendItem(params __Usual[] args)
        {
            _buttons.Add((ToInt(Arg(args, 0)), ToInt(Arg(args, 1)), true, false, ToText(Arg(args, 4))));
            return true;
        }

        public virtual __Usual AddSubToolBarBand(params __Usual[] args) => true;
        public virtual __Usual AppendSubItem(params __Usual[] args) => true;
        public virtual __Usual AddBand(params __Usual[] args) => true;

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

        public virtual __Usual EnableItem(object menuID) => SetState(menuID, true, null);
        public virtual __Usual DisableItem(object menuID) => SetState(menuID, false, null);
        public virtual __Usual PressItem(object menuID) => SetState(menuID, null, true);
        public virtual __Usual UnPressItem(object menuID) => SetState(menuID, null, false);
        public virtual __Usual ClickItem(object menuID) => SetState(menuID, null, true);
        public virtual __Usual UnClickItem(object menuID) => SetState(menuID, null, false);
        public virtual bool IsItemEnabled(object menuID) => _buttons.Any(b => b.MenuID == ToInt(menuID) && b.Enabled);
        public virtual bool IsItemPressed(object menuID) => _buttons.Any(b => b.MenuID == ToInt(menuID) && b.Pressed);

        /// <summary>IsEnabled(nID, symLookUp): whether the button is enabled, found by its menu item id (#MENUITEMID) or its button id.</summary>
        public virtual bool IsEnabled(object id, object lookUp)
        {
            bool byMenuItem = string.Equals(Arg(lookUp)?.ToString(), "MENUITEMID", StringComparison.OrdinalIgnoreCase);
            return _buttons.Any(b => (byMenuItem ? b.MenuID : b.ButtonID) == ToInt(id) && b.Enabled);
        }

        public virtual __Usual DeleteItem(object menuID)
        {
            int id = ToInt(menuID);
            return _buttons.RemoveAll(b => b.MenuID == id) > 0;
        }

        public virtual __Usual AddTipText(params __Usual[] args) => __Usual._NIL;

        /// <summary>The handle of the tool bar band with the name: the tool bar's own (it has one band).</summary>
        public virtual __Ptr __FindToolBarHandle(object bandName) => Handle();
        public virtual __Usual SetState(params __Usual[] args) => __Usual._NIL;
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

        public virtual object Owner { get; }
        public virtual string InitialFileName { get; set; } = "";
        public virtual string InitialDirectory { get; set; } = "";
        public virtual string Caption { get; set; } = "";
        public virtual string DefExt { get; set; } = "";
        public virtual bool NoPathCheck { get; set; }
        public virtual uint Flags { get; set; }
        public virtual int FilterIndex { get; set; }

        /// <summary>The chosen file (or files, an array, with multi-select); nothing is chosen without a screen.</summary>
        public virtual __Usual FileName { get; protected set; } = "";
        public virtual string Result { get; protected set; } = "";

        public virtual __Usual SetFilter(object filter, object description = null, object index = null)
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

        public virtual __Usual SetStyle(object style, object enable = null)
        {
            uint s = (uint)ToInt(style);
            if (!(Arg(enable) is bool b) || b) Flags |= s; else Flags &= ~s;
            return __Usual._NIL;
        }

        /// <summary>Chooses the file in place of a user (tests set it): a path, or null to cancel.</summary>
        public static Func<StandardFileDialog, string> Answer { get; set; }

        /// <summary>Shows the dialog: without a screen nothing is chosen (false, FileName empty) unless Answer gives a file.</summary>
        public virtual bool Show(params __Usual[] args)
        {
            string chosen = Answer?.Invoke(this);
            if (string.IsNullOrEmpty(chosen))
                return false;
            FileName = chosen;
            Result = chosen;
            return true;
        }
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

        public virtual object Owner { get; }
        public virtual string Caption { get; set; } = "";
        public virtual string StartFolder { get; set; } = "";

        /// <summary>The chosen folder; empty when none was chosen (always, without a screen).</summary>
        public virtual string Result { get; protected set; } = "";
        public virtual string FolderName => Result;

        /// <summary>Chooses the folder in place of a user (tests set it): a path, or null to cancel.</summary>
        public static Func<StandardFolderDialog, string> Answer { get; set; }

        public virtual bool Show(params __Usual[] args)
        {
            string chosen = Answer?.Invoke(this);
            if (string.IsNullOrEmpty(chosen))
                return false;
            Result = chosen;
            return true;
        }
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

        public virtual object Owner { get; }
        public virtual string Caption { get; set; }
        public virtual string Text { get; set; }
        public virtual uint Type { get; set; }
        public virtual uint Beep { get; set; }

        /// <summary>Answers a box in place of a user (tests set it); null: the box's default button.</summary>
        public static Func<TextBox, int> Answer { get; set; }

        /// <summary>Without a screen, the box takes its default button (the first unless MB_DEFBUTTON2/3 is set),
        /// or what Answer gives.</summary>
        public virtual __Usual Show(params __Usual[] args)
        {
            if (Answer != null)
                return Answer(this);
            int[] buttons;
            switch (Type & 0x0F)
            {
                case 1: buttons = new[] { VOGUIClasses.Functions.BOXREPLYOKAY, VOGUIClasses.Functions.BOXREPLYCANCEL }; break;
                case 2: buttons = new[] { VOGUIClasses.Functions.BOXREPLYABORT, VOGUIClasses.Functions.BOXREPLYRETRY, VOGUIClasses.Functions.BOXREPLYIGNORE }; break;
                case 3: buttons = new[] { VOGUIClasses.Functions.BOXREPLYYES, VOGUIClasses.Functions.BOXREPLYNO, VOGUIClasses.Functions.BOXREPLYCANCEL }; break;
                case 4: buttons = new[] { VOGUIClasses.Functions.BOXREPLYYES, VOGUIClasses.Functions.BOXREPLYNO }; break;
                case 5: buttons = new[] { VOGUIClasses.Functions.BOXREPLYRETRY, VOGUIClasses.Functions.BOXREPLYCANCEL }; break;
                default: buttons = new[] { VOGUIClasses.Functions.BOXREPLYOKAY }; break;
            }
            int defaultButton = (int)((Type >> 8) & 0x0F);
            return buttons[Math.Min(defaultButton, buttons.Length - 1)];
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

        public virtual string Description { get; set; } = "";
        public virtual string SubSystem { get; set; } = "";
        public virtual int Gencode { get; set; }
        public virtual int SubCode { get; set; }
        public virtual __Usual Args { get; set; }
        public virtual __Symbol FuncSym { get; set; }
        public virtual __Usual Throw(params __Usual[] args) => throw new InvalidOperationException(Description);
    }

    /// <summary>The running application (VO App object): Exec runs the message loop; here it returns at once.</summary>
    public class App : VObject
    {
        public App() { }

        public virtual __Usual Exec(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Quit(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Start(params __Usual[] args) => __Usual._NIL;
        public virtual __Ptr Handle(params __Usual[] args) => IntPtr.Zero;
        public virtual string Name { get; set; } = "";
        public virtual __Usual BeginWait(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EndWait(params __Usual[] args) => __Usual._NIL;
    }
}
