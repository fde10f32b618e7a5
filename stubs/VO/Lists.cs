// Stand-in for the VO GUI list controls: ListView with ListViewItem and ListViewColumn, TreeView with
// TreeViewItem, and TabControl. They hold the columns, items, values, images and selection the code
// sets; positions in a ListView are 1-based (0: none), TreeView items are named by symbol. A ListView's
// SelectItem that changes an item's selection raises its owner window's ListViewItemChanged, as Windows
// sends LVN_ITEMCHANGED (the event's lParam points at the notification's NMLISTVIEW while it is handled), and so
// does SetItemAttributes that changes it or, in a list with check boxes, the item's check state (its state image);
// SelectItem clears the other items only in a LVS_SINGLESEL list.
// A TreeView's SelectItem that changes the selection raises its owner window's TreeViewSelectionChanged;
// the first Expand of an item raises its owner window's TreeViewItemExpanding and TreeViewItemExpanded
// (TVN_ITEMEXPANDING, TVN_ITEMEXPANDED), as Windows does on an item's first TVM_EXPAND.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using XSharp;

namespace VO
{
    public class ListViewColumn : VObject
    {
        public static implicit operator ListViewColumn(__Usual u) => (ListViewColumn)__Usual.ToObject(u);

        public ListViewColumn() { }

        /// <summary>VO ListViewColumn(nWidth, xColumnID, kAlignment).</summary>
        public ListViewColumn(object width, object columnID = null, object alignment = null)
        {
            Width = ToInt(width, 10);
            object id = Arg(columnID);
            if (id is HyperLabel h)
                HyperLabel = h;
            else if (id is FieldSpec f)
            {
                FieldSpec = f;
                HyperLabel = f.HyperLabel;
            }
            else if (id != null)
                HyperLabel = new HyperLabel(id);
            Alignment = ToInt(alignment);
        }

        public virtual int Width { get; set; }
        public virtual int Alignment { get; set; }
        public virtual HyperLabel HyperLabel { get; set; }
        public virtual FieldSpec FieldSpec { get; set; }
        public virtual ListView Owner { get; internal set; }
        public virtual string Caption { get; set; } = "";

        public virtual __Symbol NameSym
        {
            get => HyperLabel?.NameSym ?? default;
            set
            {
                if (HyperLabel == null)
                    HyperLabel = new HyperLabel(value);
                else
                    HyperLabel.NameSym = value;
            }
        }

        public virtual string Name => NameSym.ToString();
        public virtual string TextValue { get => Caption; set => Caption = value; }

        /// <summary>This column's value of each item of its list view, in list order.</summary>
        public virtual __Array __ValueList => Owner?.ColumnValues(this) ?? new __Array();
    }

    public class ListViewItem : VObject
    {
        public static implicit operator ListViewItem(__Usual u) => (ListViewItem)__Usual.ToObject(u);

        private readonly Dictionary<__Symbol, string> _texts = new Dictionary<__Symbol, string>();
        private readonly Dictionary<__Symbol, __Usual> _values = new Dictionary<__Symbol, __Usual>();
        private readonly Dictionary<__Symbol, int> _images = new Dictionary<__Symbol, int>();

        public ListViewItem() { }

        /// <summary>Position in its list view, 1-based; 0 while it is in none.</summary>
        public virtual int ItemIndex { get; set; }
        public virtual int ImageIndex { get; set; }
        public virtual int StateImageIndex { get; set; }
        public virtual int OverlayImageIndex { get; set; }
        public virtual int Indent { get; set; }
        public virtual bool Selected { get; set; }
        public virtual bool Focused { get; set; }
        public virtual bool Checked { get; set; }
        public virtual bool Disabled { get; set; }
        public virtual bool DropTarget { get; set; }
        public virtual __Usual Lparam { get; set; }

        private static __Symbol Col(object column) => Arg(column) is __Symbol s ? s : new __Symbol(ToText(column) ?? "");

        public virtual string GetText(object column = null) => _texts.TryGetValue(Col(column), out string t) ? t : "";

        public virtual __Usual SetText(object text, object column = null)
        {
            _texts[Col(column)] = ToText(text) ?? "";
            return __Usual._NIL;
        }

        /// <summary>The value of a column; a column with text but no value gives its text.</summary>
        public virtual __Usual GetValue(object column = null)
        {
            __Symbol c = Col(column);
            if (_values.TryGetValue(c, out __Usual v)) return v;
            return _texts.TryGetValue(c, out string t) ? (__Usual)t : __Usual._NIL;
        }

        public virtual __Usual SetValue(object value, object column = null)
        {
            __Symbol c = Col(column);
            _values[c] = new __Usual(Arg(value));
            if (!_texts.ContainsKey(c))
                _texts[c] = XSharp.RT.Functions.AsString(_values[c]);
            return __Usual._NIL;
        }

        public virtual int GetImageIndex(object column = null) => _images.TryGetValue(Col(column), out int i) ? i : ImageIndex;

        public virtual __Usual SetImageIndex(object index, object column = null)
        {
            _images[Col(column)] = ToInt(index);
            return __Usual._NIL;
        }

        internal ListViewItem CopyFrom(ListViewItem other)
        {
            foreach (var kv in other._texts) _texts[kv.Key] = kv.Value;
            foreach (var kv in other._values) _values[kv.Key] = kv.Value;
            foreach (var kv in other._images) _images[kv.Key] = kv.Value;
            ImageIndex = other.ImageIndex;
            StateImageIndex = other.StateImageIndex;
            OverlayImageIndex = other.OverlayImageIndex;
            Indent = other.Indent;
            Selected = other.Selected;
            Focused = other.Focused;
            Checked = other.Checked;
            Disabled = other.Disabled;
            Lparam = other.Lparam;
            return this;
        }
    }

    public class ListView : TextControl
    {
        public static implicit operator ListView(__Usual u) => (ListView)__Usual.ToObject(u);

        private readonly List<ListViewColumn> _columns = new List<ListViewColumn>();
        private readonly List<ListViewItem> _items = new List<ListViewItem>();

        public ListView() { }
        public ListView(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        public virtual ImageList LargeImageList { get; set; }
        public virtual ImageList SmallImageList { get; set; }
        public virtual ImageList StateImageList { get; set; }
        public virtual ImageList DragImageList { get; set; }
        public virtual __Symbol CurrentView { get; set; } = new __Symbol("REPORTVIEW");
        public virtual bool GridLines { get; set; }
        public virtual bool FullRowSelect { get; set; }
        public virtual bool CheckBoxes { get; set; }
        public virtual bool DragDropEnabled { get; private set; }
        public virtual __Usual SortRoutineName { get; set; }
        public virtual int ItemsPerPage => 20;
        public virtual int TopItem { get; set; } = 1;
        public virtual int ScrollOffsetX { get; protected set; }

        /// <summary>VO ListView:Scroll(oDimension): scrolls by Width pixels sideways and Height rows down (negative: back).</summary>
        public virtual __Usual Scroll(params __Usual[] args)
        {
            if (Arg(args, 0) is Dimension d)
            {
                ScrollOffsetX = Math.Max(0, ScrollOffsetX + d.Width);
                TopItem = Math.Max(1, Math.Min(Math.Max(1, ItemCount), TopItem + d.Height));
            }
            return __Usual._NIL;
        }
        public virtual Color TextBackgroundColor { get; set; }
        public virtual Color BackgroundColor { get; set; }

        public virtual int ColumnCount => _columns.Count;
        public virtual int ItemCount => _items.Count;
        public virtual int SelectedCount => _items.Count(i => i.Selected);

        private void Renumber()
        {
            for (int i = 0; i < _items.Count; i++)
                _items[i].ItemIndex = i + 1;
        }

        public virtual bool AddColumn(object column)
        {
            var c = (ListViewColumn)Arg(column);
            c.Owner = this;
            _columns.Add(c);
            return true;
        }

        public virtual bool InsertColumn(object column, object position = null)
        {
            var c = (ListViewColumn)Arg(column);
            c.Owner = this;
            int pos = ToInt(position);
            if (pos <= 0 || pos > _columns.Count)
                _columns.Add(c);
            else
                _columns.Insert(pos - 1, c);
            return true;
        }

        public virtual bool DeleteColumn(object column)
        {
            ListViewColumn c = GetColumn(column);
            return c != null && _columns.Remove(c);
        }

        public virtual __Usual DeleteAllColumns(params __Usual[] args)
        {
            _columns.Clear();
            return __Usual._NIL;
        }

        /// <summary>The column by 1-based position or by name.</summary>
        public virtual ListViewColumn GetColumn(object column)
        {
            object c = Arg(column);
            if (c is ListViewColumn lvc) return _columns.Contains(lvc) ? lvc : null;
            if (c is __Symbol || c is string)
            {
                string n = ToText(c);
                return _columns.FirstOrDefault(x => string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase));
            }
            int i = ToInt(c);
            return i >= 1 && i <= _columns.Count ? _columns[i - 1] : null;
        }

        /// <summary>The 1-based position of the column with the name (0: none).</summary>
        public virtual int __GetColumnIndexFromSymbol(object name) => GetColumnIndex(name is __Usual u ? (object)(string)u : ToText(name));

        public virtual int GetColumnIndex(object column)
        {
            ListViewColumn c = GetColumn(column);
            return c == null ? 0 : _columns.IndexOf(c) + 1;
        }

        public virtual int AddItem(object item)
        {
            var i = (ListViewItem)Arg(item);
            _items.Add(i);
            Renumber();
            return i.ItemIndex;
        }

        public virtual int InsertItem(object item, object position = null)
        {
            var i = (ListViewItem)Arg(item);
            int pos = ToInt(position);
            if (pos <= 0 || pos > _items.Count)
                _items.Add(i);
            else
                _items.Insert(pos - 1, i);
            Renumber();
            return i.ItemIndex;
        }

        public virtual bool DeleteItem(object position)
        {
            int pos = ToInt(position);
            if (pos < 1 || pos > _items.Count) return false;
            _items[pos - 1].ItemIndex = 0;
            _items.RemoveAt(pos - 1);
            Renumber();
            return true;
        }

        public virtual __Usual DeleteAll(params __Usual[] args)
        {
            foreach (ListViewItem i in _items) i.ItemIndex = 0;
            _items.Clear();
            return __Usual._NIL;
        }

        /// <summary>A copy of the item at the position (as VO builds a fresh item).</summary>
        public virtual ListViewItem GetItemAttributes(object position)
        {
            int pos = ToInt(position);
            if (pos < 1 || pos > _items.Count) return null;
            return new ListViewItem { ItemIndex = pos }.CopyFrom(_items[pos - 1]);
        }

        /// <summary>Stores the item's attributes at its ItemIndex.</summary>
        public virtual bool SetItemAttributes(object item)
        {
            var i = (ListViewItem)Arg(item);
            if (i.ItemIndex < 1 || i.ItemIndex > _items.Count) return false;
            uint nOldState = State(_items[i.ItemIndex - 1]);
            if (!ReferenceEquals(_items[i.ItemIndex - 1], i))
                _items[i.ItemIndex - 1].CopyFrom(i);
            if (State(_items[i.ItemIndex - 1]) != nOldState)
                RaiseItemChanged(i.ItemIndex, nOldState);
            return true;
        }

        public virtual ListViewItem GetSelectedItem(params __Usual[] args)
        {
            ListViewItem i = _items.FirstOrDefault(x => x.Selected);
            return i == null ? null : GetItemAttributes(i.ItemIndex);
        }

        /// <summary>
        /// The columns in the order they are shown, as VO gives them: their name symbols (the form
        /// GetColumn and ListViewItem.GetText take). An assigned order may name the columns or give
        /// their 0-based positions (Win32's form).
        /// </summary>
        public virtual __Array ColumnOrderArray
        {
            get
            {
                var a = new __Array();
                var order = _columnOrder != null && _columnOrder.Count == _columns.Count && _columnOrder.All(_columns.Contains) ? _columnOrder : _columns;
                foreach (var c in order) a.Add(c.NameSym);
                return a;
            }
            set
            {
                if (value == null)
                {
                    _columnOrder = null;
                    return;
                }
                var order = new List<ListViewColumn>();
                for (int i = 0; i < (int)value.Length; i++)
                {
                    object e = Arg(value[i]);
                    ListViewColumn c = e is __Symbol || e is string ? GetColumn(e) : GetColumn(ToInt(e) + 1);
                    if (c != null && !order.Contains(c)) order.Add(c);
                }
                _columnOrder = order;
            }
        }

        private List<ListViewColumn> _columnOrder;

        public virtual __Array GetAllSelectedItems(params __Usual[] args) => GetSelectedItems();

        public virtual __Array GetSelectedItems(params __Usual[] args)
        {
            var a = new __Array();
            foreach (ListViewItem i in _items.Where(x => x.Selected))
                a.Add(GetItemAttributes(i.ItemIndex));
            return a;
        }

        /// <summary>The next item after the position (0: from the start) that is selected when asked for; null when none.</summary>
        public virtual ListViewItem GetNextItem(object relation = null, object disabled = null, object dropTarget = null, object focused = null, object selected = null, object start = null)
        {
            bool wantSelected = Arg(selected) is bool b && b;
            int from = ToInt(start);
            for (int i = from; i < _items.Count; i++)
                if (!wantSelected || _items[i].Selected)
                    return GetItemAttributes(i + 1);
            return null;
        }

        /// <summary>
        /// Sorts the items (LVM_SORTITEMS): the comparison gets the 1-based positions the two items had
        /// before the sort.
        /// </summary>
        public virtual bool SortItems(Comparison<int> compare)
        {
            List<(ListViewItem Item, int Pos)> order = _items.Select((x, i) => (x, i + 1)).ToList();
            List<(ListViewItem Item, int Pos)> sorted = order.OrderBy(x => x, Comparer<(ListViewItem Item, int Pos)>.Create((a, b) => compare(a.Pos, b.Pos))).ToList();
            _items.Clear();
            _items.AddRange(sorted.Select(x => x.Item));
            Renumber();
            return true;
        }

        /// <summary>The values of a column, one per item in list order.</summary>
        internal __Array ColumnValues(ListViewColumn column)
        {
            var a = new __Array();
            foreach (ListViewItem i in _items) a.Add(i.GetValue(column.NameSym));
            return a;
        }

        public virtual int GetSelectedIndex() => _items.FindIndex(x => x.Selected) + 1;

        public virtual __Usual SelectItem(object position, object select = null)
        {
            int pos = ToInt(position);
            bool sel = !(Arg(select) is bool b) || b;
            if (pos < 1 || pos > _items.Count) return false;
            uint nOldState = State(_items[pos - 1]);
            if (sel && HasStyle(0x4)) // LVS_SINGLESEL: one selected item
                foreach (ListViewItem i in _items) i.Selected = false;
            _items[pos - 1].Selected = sel;
            _items[pos - 1].Focused = sel;
            if (State(_items[pos - 1]) != nOldState)
                RaiseItemChanged(pos, nOldState);
            return true;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NMLISTVIEW
        {
            public IntPtr hwndFrom;
            public UIntPtr idFrom;
            public uint code;
            public int iItem;
            public int iSubItem;
            public uint uNewState;
            public uint uOldState;
            public uint uChanged;
            public int ptActionX;
            public int ptActionY;
            public IntPtr lParam;
        }

        /// <summary>
        /// The item's state as LVN_ITEMCHANGED gives it: LVIS_SELECTED and, in a list with check boxes, the
        /// state image of its check (INDEXTOSTATEIMAGEMASK 2 checked, 1 not).
        /// </summary>
        private uint State(ListViewItem i) => (i.Selected ? 2u : 0u) | (CheckBoxes ? (i.Checked ? 0x2000u : 0x1000u) : 0u);

        /// <summary>
        /// LVN_ITEMCHANGED of the item's state (LVIF_STATE; its new and old LVIS_SELECTED and check state image) to the
        /// owner window's ListViewItemChanged; the messages the window posts meanwhile are dispatched when it returns.
        /// </summary>
        private void RaiseItemChanged(int pos, uint nOldState)
        {
            if (!(GetParent() is Window oOwner))
                return;
            uint nState = State(_items[pos - 1]);
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf<NMLISTVIEW>());
            try
            {
                Marshal.StructureToPtr(new NMLISTVIEW { hwndFrom = Handle(), code = unchecked((uint)-101), iItem = pos - 1, uNewState = nState, uOldState = nOldState, uChanged = 8u }, pInfo, false);
                var oEvent = new ListViewItemEvent(this, GetItemAttributes(pos)) { hWnd = oOwner.Handle(), Message = 0x004E, lParam = pInfo };
                VOGUIClasses.Functions.RaiseEvent(() => oOwner.ListViewItemChanged(oEvent));
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
            }
        }

        public virtual __Usual DeselectItem(object position) => SelectItem(position, false);

        public virtual __Usual DeselectAll(params __Usual[] args)
        {
            foreach (ListViewItem i in _items) i.Selected = false;
            return __Usual._NIL;
        }

        public virtual __Usual SelectAll(params __Usual[] args)
        {
            foreach (ListViewItem i in _items) i.Selected = true;
            return __Usual._NIL;
        }

        public virtual bool IsSelected(object position)
        {
            int pos = ToInt(position);
            return pos >= 1 && pos <= _items.Count && _items[pos - 1].Selected;
        }

        /// <summary>
        /// VO's Seek(uValue, kSeekType, oLVIStart, lWrap, lPartial): the first item after oLVIStart
        /// (from the top without one) whose text is the value, or starts with it when lPartial; with
        /// kSeekType 1 the item whose first column holds the value. With lWrap the search goes on from
        /// the top. Null when none matches.
        /// </summary>
        public virtual ListViewItem Seek(object text, object seekType = null, object start = null, object wrap = null, object partial = null)
        {
            string t = ToText(text) ?? "";
            bool lValue = ToInt(seekType) == 1;
            bool lPartial = Arg(partial) is bool p && p;
            bool lWrap = Arg(wrap) is bool w && w;
            int nFrom = Arg(start) is ListViewItem s ? _items.IndexOf(s) + 1 : 0;
            int nCount = lWrap ? _items.Count : _items.Count - nFrom;
            for (int n = 0; n < nCount; n++)
            {
                ListViewItem item = _items[(nFrom + n) % _items.Count];
                string cText = item.GetText(null) ?? "";
                if (lValue ? _columns.Count > 0 && Equals(Arg(item.GetValue(_columns[0].NameSym)), Arg(text)) : lPartial ? cText.StartsWith(t, StringComparison.OrdinalIgnoreCase) : string.Equals(cText, t, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }

        public virtual __Usual EnsureVisible(params __Usual[] args) => true;
        public virtual __Usual Update(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ViewAs(object view)
        {
            CurrentView = new __Symbol(ToText(view) ?? "REPORTVIEW");
            return __Usual._NIL;
        }

        public virtual __Usual EnableDragDrop(params __Usual[] args)
        {
            DragDropEnabled = true;
            return __Usual._NIL;
        }

        public virtual __Usual EnableGridLines(params __Usual[] args)
        {
            GridLines = true;
            return __Usual._NIL;
        }

        public virtual __Usual EnableSort(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual SetExLVStyle(params __Usual[] args) => __Usual._NIL;

        /// <summary>Sorts the items by a column's value (ascending).</summary>
        public virtual __Usual SortItems(params __Usual[] args)
        {
            object column = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) : null;
            List<ListViewItem> sorted = _items.OrderBy(i => i.GetValue(column), Comparer<__Usual>.Create((a, b) => a < b ? -1 : a > b ? 1 : 0)).ToList();
            _items.Clear();
            _items.AddRange(sorted);
            Renumber();
            return true;
        }

        public virtual ListViewItem GetItemAtPosition(params __Usual[] args) => null;

        /// <summary>The first item whose value (of the first column) equals the value.</summary>
        public virtual ListViewItem FindByValue(object value, object column = null)
        {
            __Usual v = new __Usual(Arg(value));
            column = Arg(column) ?? _columns.FirstOrDefault()?.NameSym;
            for (int i = 0; i < _items.Count; i++)
                if (_items[i].GetValue(column) == v)
                    return GetItemAttributes(i + 1);
            return null;
        }

        public virtual __Array GetAllItems(params __Usual[] args)
        {
            var a = new __Array();
            for (int i = 1; i <= _items.Count; i++)
                a.Add(GetItemAttributes(i));
            return a;
        }
    }

    public class TreeViewItem : VObject
    {
        public static implicit operator TreeViewItem(__Usual u) => (TreeViewItem)__Usual.ToObject(u);

        internal readonly List<TreeViewItem> Children = new List<TreeViewItem>();

        public TreeViewItem() { }

        /// <summary>VO TreeViewItem(symName, cText, uValue, nImageIndex, nSelectedImageIndex).</summary>
        public TreeViewItem(object name, object text = null, object value = null, object imageIndex = null, object selectedImageIndex = null)
        {
            object n = Arg(name);
            NameSym = n is __Symbol s ? s : new __Symbol(ToText(n) ?? "");
            TextValue = ToText(text) ?? "";
            Value = new __Usual(Arg(value));
            ImageIndex = ToInt(imageIndex);
            SelectedImageIndex = ToInt(selectedImageIndex);
        }

        public virtual __Symbol NameSym { get; set; }
        public virtual string Name => NameSym.ToString();
        public virtual string TextValue { get; set; } = "";
        public virtual string Caption { get => TextValue; set => TextValue = value; }
        public virtual __Usual Value { get; set; }
        public virtual int ImageIndex { get; set; }
        public virtual int SelectedImageIndex { get; set; }
        public virtual int StateImageIndex { get; set; }
        public virtual int OverlayImageIndex { get; set; }
        public virtual bool Expanded { get; set; }
        internal bool ExpandedOnce;
        public virtual bool Bold { get; set; }
        public virtual bool Selected { get; set; }
        public virtual bool Focused { get; set; }
        public virtual bool Disabled { get; set; }
        public virtual bool DropTarget { get; set; }
        public virtual bool Checked { get; set; }
        public virtual TreeView TreeViewControl { get; internal set; }
        public virtual TreeViewItem Parent { get; internal set; }

        public virtual TreeViewItem FirstChild => Children.Count > 0 ? Children[0] : null;

        public virtual TreeViewItem NextSibling => Sibling(1);

        public virtual TreeViewItem PreviousSibling => Sibling(-1);

        private TreeViewItem Sibling(int step)
        {
            var list = Parent?.Children ?? TreeViewControl?.RootItems;
            if (list == null) return null;
            int k = list.IndexOf(this) + step;
            return k >= 0 && k < list.Count ? list[k] : null;
        }

        public virtual __Usual Expand(params __Usual[] args) => TreeViewControl?.Expand(this) ?? (__Usual)false;
        public virtual __Usual Collapse(params __Usual[] args) => TreeViewControl?.Collapse(this) ?? (__Usual)false;
        public virtual __Ptr Handle() => (IntPtr)GetHashCode();

        internal void CopyFrom(TreeViewItem other)
        {
            TextValue = other.TextValue;
            Value = other.Value;
            ImageIndex = other.ImageIndex;
            SelectedImageIndex = other.SelectedImageIndex;
            StateImageIndex = other.StateImageIndex;
            OverlayImageIndex = other.OverlayImageIndex;
            Expanded = other.Expanded;
            Bold = other.Bold;
            Disabled = other.Disabled;
            DropTarget = other.DropTarget;
            Checked = other.Checked;
        }
    }

    /// <summary>A tree of items named by symbol; AddItem(#Parent, oItem) hangs an item under another (#Root for top level).</summary>
    public class TreeView : TextControl
    {
        public static implicit operator TreeView(__Usual u) => (TreeView)__Usual.ToObject(u);

        private readonly List<TreeViewItem> _roots = new List<TreeViewItem>();
        internal List<TreeViewItem> RootItems => _roots;
        private TreeViewItem _selected;
        private TreeViewItem _dropHighlight;

        public TreeView() { }
        public TreeView(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        public virtual ImageList ImageList { get; set; }
        public virtual ImageList StateImageList { get; set; }
        public virtual ImageList DragImageList { get; set; }
        public virtual bool DragDropEnabled { get; private set; }
        public virtual int Indent { get; set; }
        public virtual int ItemCount => All().Count();

        private IEnumerable<TreeViewItem> All()
        {
            var stack = new Stack<TreeViewItem>(Enumerable.Reverse(_roots));
            while (stack.Count > 0)
            {
                TreeViewItem i = stack.Pop();
                yield return i;
                for (int k = i.Children.Count - 1; k >= 0; k--)
                    stack.Push(i.Children[k]);
            }
        }

        private TreeViewItem Find(object item)
        {
            object o = Arg(item);
            if (o is TreeViewItem t)
                return All().FirstOrDefault(x => ReferenceEquals(x, t)) ?? All().FirstOrDefault(x => x.NameSym == t.NameSym);
            if (o == null) return null;
            __Symbol s = o is __Symbol sym ? sym : new __Symbol(ToText(o));
            return All().FirstOrDefault(x => x.NameSym == s);
        }

        private static bool IsRoot(object parent)
        {
            object o = Arg(parent);
            if (o == null) return true;
            string n = o is TreeViewItem ? null : ToText(o);
            return n != null && (n.Length == 0 || string.Equals(n, "ROOT", StringComparison.OrdinalIgnoreCase));
        }

        public virtual bool AddItem(object parent, object item)
        {
            var i = (TreeViewItem)Arg(item);
            i.TreeViewControl = this;
            // A parent name that names no item (as #_ROOT) adds the item at the root, as the
            // tree control does for a null parent handle.
            TreeViewItem p = IsRoot(parent) ? null : Find(parent);
            if (p == null)
            {
                i.Parent = null;
                _roots.Add(i);
                return true;
            }
            i.Parent = p;
            p.Children.Add(i);
            return true;
        }

        public virtual bool InsertItem(object parent, object item, object after = null)
        {
            var i = (TreeViewItem)Arg(item);
            TreeViewItem p = IsRoot(parent) ? null : Find(parent);
            List<TreeViewItem> list = p == null ? _roots : p.Children;
            TreeViewItem a = Find(after);
            int pos = a == null ? (ToText(Arg(after)) is string s && string.Equals(s, "FIRST", StringComparison.OrdinalIgnoreCase) ? 0 : list.Count) : list.IndexOf(a) + 1;
            i.TreeViewControl = this;
            i.Parent = p;
            list.Insert(Math.Max(0, Math.Min(pos, list.Count)), i);
            return true;
        }

        public virtual bool DeleteItem(object item, object childrenOnly = null)
        {
            TreeViewItem i = Find(item);
            if (i == null) return false;
            if (Arg(childrenOnly) is bool b && b)
            {
                i.Children.Clear();
                return true;
            }
            (i.Parent == null ? _roots : i.Parent.Children).Remove(i);
            if (_selected != null && Find(_selected) == null)
                _selected = null;
            return true;
        }

        public virtual __Usual DeleteAll(params __Usual[] args)
        {
            _roots.Clear();
            _selected = null;
            return __Usual._NIL;
        }

        public virtual TreeViewItem GetItemAttributes(object item) => Find(item);

        public virtual bool SetItemAttributes(object item)
        {
            var given = (TreeViewItem)Arg(item);
            TreeViewItem i = Find(given);
            if (i == null) return false;
            if (!ReferenceEquals(i, given))
                i.CopyFrom(given);
            return true;
        }

        public virtual TreeViewItem GetSelectedItem(params __Usual[] args) => _selected;

        /// <summary>
        /// Selects the item (#DropHighlight: marks it as drop target). A changed selection raises the owner
        /// window's TreeViewSelectionChanged (TVN_SELCHANGED) unless noEvent says not to.
        /// </summary>
        public virtual __Usual SelectItem(object item, object code = null, object noEvent = null)
        {
            TreeViewItem i = Find(item);
            if (string.Equals(ToText(code), "DROPHIGHLIGHT", StringComparison.OrdinalIgnoreCase))
            {
                _dropHighlight = i;
                return true;
            }
            if (i == null) return false;
            TreeViewItem oOld = _selected;
            if (_selected != null) _selected.Selected = false;
            _selected = i;
            i.Selected = true;
            if (oOld != i && !(Arg(noEvent) is bool b && b) && GetParent() is Window oOwner)
            {
                var oEvent = new TreeViewSelectionEvent(this, i, oOld) { hWnd = oOwner.Handle(), Message = 0x004E };
                VOGUIClasses.Functions.RaiseEvent(() => oOwner.TreeViewSelectionChanged(oEvent));
            }
            return true;
        }

        public virtual __Usual Expand(object item, object all = null, object force = null)
        {
            TreeViewItem i = Find(item);
            if (i == null) return false;
            bool lFirst = !i.ExpandedOnce;
            i.ExpandedOnce = true;
            if (lFirst) RaiseExpand(i, false);
            i.Expanded = true;
            if (lFirst) RaiseExpand(i, true);
            if (Arg(all) is bool b && b)
                foreach (TreeViewItem c in i.Children.ToList()) Expand(c, true);
            return true;
        }

        /// <summary>TVN_ITEMEXPANDING (before the item is marked expanded) or TVN_ITEMEXPANDED to the owner window.</summary>
        private void RaiseExpand(TreeViewItem i, bool expanded)
        {
            if (!(GetParent() is Window oOwner)) return;
            var oEvent = new TreeViewExpandedEvent { Control = this, Window = oOwner, TreeViewItem = i, Expanded = true, hWnd = oOwner.Handle(), Message = 0x004E };
            VOGUIClasses.Functions.RaiseEvent(() => { if (expanded) oOwner.TreeViewItemExpanded(oEvent); else oOwner.TreeViewItemExpanding(oEvent); });
        }

        public virtual __Usual Collapse(object item, object removeChildren = null, object all = null, object force = null)
        {
            TreeViewItem i = Find(item);
            if (i == null) return false;
            i.Expanded = false;
            if (Arg(removeChildren) is bool b && b)
                i.Children.Clear();
            return true;
        }

        public virtual __Usual EnsureVisible(params __Usual[] args) => true;
        public virtual __Usual EditItemLabel(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual SortChildren(params __Usual[] args) => __Usual._NIL;

        public virtual TreeViewItem GetRootItem(params __Usual[] args) => _roots.FirstOrDefault();
        public virtual TreeViewItem GetFirstChildItem(object item = null)
        {
            if (IsRoot(item)) return _roots.FirstOrDefault();
            return Find(item)?.Children.FirstOrDefault();
        }

        public virtual TreeViewItem GetNextSiblingItem(object item)
        {
            TreeViewItem i = Find(item);
            if (i == null) return null;
            List<TreeViewItem> list = i.Parent == null ? _roots : i.Parent.Children;
            int k = list.IndexOf(i);
            return k + 1 < list.Count ? list[k + 1] : null;
        }

        public virtual TreeViewItem GetPreviousSiblingItem(object item)
        {
            TreeViewItem i = Find(item);
            if (i == null) return null;
            List<TreeViewItem> list = i.Parent == null ? _roots : i.Parent.Children;
            int k = list.IndexOf(i);
            return k > 0 ? list[k - 1] : null;
        }

        public virtual TreeViewItem GetParentItem(object item) => Find(item)?.Parent;

        public virtual __Array GetChildItems(object item)
        {
            var a = new __Array();
            foreach (TreeViewItem c in IsRoot(item) ? _roots : Find(item)?.Children ?? new List<TreeViewItem>())
                a.Add(c);
            return a;
        }

        public virtual TreeViewItem GetNextVisibleItem(object item)
        {
            List<TreeViewItem> all = All().ToList();
            TreeViewItem i = Find(item);
            int k = all.IndexOf(i);
            return k >= 0 && k + 1 < all.Count ? all[k + 1] : null;
        }

        public virtual TreeViewItem GetFirstVisibleItem(params __Usual[] args) => _roots.FirstOrDefault();
        public virtual TreeViewItem GetItemAtPosition(params __Usual[] args) => null;
        public virtual TreeViewItem GetDropHighlight(params __Usual[] args) => _dropHighlight;

        public virtual __Usual SetDropHighlight(object item)
        {
            _dropHighlight = Find(item);
            return __Usual._NIL;
        }

        public virtual __Usual EnableDragDrop(params __Usual[] args)
        {
            DragDropEnabled = true;
            return __Usual._NIL;
        }

        public virtual TreeViewItem __GetItemFromHandle(object handle) => All().FirstOrDefault(x => x.Handle() == (IntPtr)new __Usual(Arg(handle)));
    }

    /// <summary>Tab pages named by symbol, each with a caption and a page window.</summary>
    public class TabControl : TextControl
    {
        public static implicit operator TabControl(__Usual u) => (TabControl)__Usual.ToObject(u);

        private readonly List<(__Symbol Name, string Caption, object Page, int Image)> _tabs = new List<(__Symbol, string, object, int)>();
        private int _selected = -1;

        public TabControl() { }
        public TabControl(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        public virtual ImageList ImageList { get; set; }
        public virtual int TabCount => _tabs.Count;

        private int IndexOf(object tab)
        {
            object o = Arg(tab);
            if (o == null) return -1;
            if (new __Usual(o).IsLong)
                return (int)new __Usual(o) - 1;
            if (o is Window w)
                return _tabs.FindIndex(t => ReferenceEquals(t.Page, w));
            __Symbol s = o is __Symbol sym ? sym : new __Symbol(ToText(o));
            return _tabs.FindIndex(t => t.Name == s);
        }

        /// <summary>AppendTab(symName, cCaption, oPage, nImage).</summary>
        public virtual __Usual AppendTab(params __Usual[] args)
            => InsertTab(_tabs.Count + 1, Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3));

        public virtual bool InsertTab(object position, object name, object caption = null, object page = null, object image = null)
        {
            object n = Arg(name);
            var entry = (n is __Symbol s ? s : new __Symbol(ToText(n) ?? ""), ToText(caption) ?? "", Arg(page), ToInt(image));
            int pos = Math.Max(0, Math.Min(ToInt(position, _tabs.Count + 1) - 1, _tabs.Count));
            _tabs.Insert(pos, entry);
            if (_selected < 0)
                _selected = 0;
            else if (pos <= _selected)
                _selected++;
            return true;
        }

        public virtual bool DeleteTab(object tab)
        {
            int i = IndexOf(tab);
            if (i < 0 || i >= _tabs.Count) return false;
            _tabs.RemoveAt(i);
            if (_selected >= _tabs.Count) _selected = _tabs.Count - 1;
            return true;
        }

        public virtual __Usual DeleteAllTabs(params __Usual[] args)
        {
            _tabs.Clear();
            _selected = -1;
            return __Usual._NIL;
        }

        public virtual bool SelectTab(object tab)
        {
            int i = IndexOf(tab);
            if (i < 0 || i >= _tabs.Count) return false;
            _selected = i;
            return true;
        }

        /// <summary>The page window of the selected tab.</summary>
        public virtual object CurrentPage => SelectedTabPage;

        /// <summary>VO's protected aPages: one {symName, cCaption, oPage} row a tab, in tab order.</summary>
        protected __Array aPages
        {
            get
            {
                var a = new __Array();
                foreach (var t in _tabs)
                    a.Add(new __Array(t.Name, t.Caption, new __Usual(t.Page)));
                return a;
            }
        }

        public virtual __Symbol SelectedTab => _selected >= 0 && _selected < _tabs.Count ? _tabs[_selected].Name : default;
        public virtual object SelectedTabPage => _selected >= 0 && _selected < _tabs.Count ? _tabs[_selected].Page : null;
        public virtual int CurrentPageNo => _selected + 1;

        public virtual object GetTabPage(object tab)
        {
            int i = IndexOf(tab);
            return i >= 0 && i < _tabs.Count ? _tabs[i].Page : null;
        }

        public virtual string GetCaption(object tab)
        {
            int i = IndexOf(tab);
            return i >= 0 && i < _tabs.Count ? _tabs[i].Caption : "";
        }

        public virtual bool SetCaption(object tab, object caption)
        {
            int i = IndexOf(tab);
            if (i < 0 || i >= _tabs.Count) return false;
            var t = _tabs[i];
            _tabs[i] = (t.Name, ToText(caption) ?? "", t.Page, t.Image);
            return true;
        }

        public virtual __Symbol GetSymbol(object position)
        {
            int i = ToInt(position) - 1;
            return i >= 0 && i < _tabs.Count ? _tabs[i].Name : default;
        }

        public virtual int GetTabIndex(object tab) => IndexOf(tab) + 1;

        /// <summary>The name of the tab at the 0-based index.</summary>
        public virtual __Symbol __GetSymbolFromIndex(int index) => index >= 0 && index < _tabs.Count ? _tabs[index].Name : default;

        public virtual bool SetTabImage(object tab, object image)
        {
            int i = IndexOf(tab);
            if (i < 0 || i >= _tabs.Count) return false;
            var t = _tabs[i];
            _tabs[i] = (t.Name, t.Caption, t.Page, ToInt(image));
            return true;
        }
    }
}
