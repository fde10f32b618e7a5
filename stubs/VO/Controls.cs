// Stand-in for the VO GUI controls (Control, TextControl, PushButton, CheckBox, RadioButton, GroupBox,
// RadioButtonGroup, FixedText, FixedIcon, FixedBitmap, SingleLineEdit, MultiLineEdit, ListBox, ComboBox,
// ComboBoxEx, ScrollBar, ProgressBar, DateTimePicker, CustomControl, StatusBar): each keeps its caption,
// value, items, selection, size and enabled state as the code sets them. Nothing is drawn.
using System;
using System.Collections.Generic;
using XSharp;

namespace VO
{
    public class Control : VObject
    {
        public static implicit operator Control(__Usual u) => (Control)__Usual.ToObject(u);

        private static long _nextHandle = 0x800000;
        private readonly IntPtr _handle = (IntPtr)System.Threading.Interlocked.Increment(ref _nextHandle);
        private __Usual _value;

        public Control() { }

        /// <summary>VO Control(oOwner, xID, oPoint, oDimension, kStyle, lDataAware).</summary>
        public Control(object owner, object id = null, object point = null, object dimension = null, object style = null, object dataAware = null)
        {
            Owner = new __Usual(Arg(owner));
            object i = Arg(id);
            if (i is ResourceID r)
                ControlID = r.ID is int n ? n : 0;
            else if (i != null && !(i is string))
                ControlID = (int)new __Usual(i);
            Origin = Arg(point) as Point ?? new Point(0, 0);
            Size = Arg(dimension) as Dimension ?? new Dimension(0, 0);
            Style = (uint)ToInt(style);
            (Arg(owner) as Window)?.Register(this);
        }

        public virtual __Usual Owner { get; set; }
        public virtual int ControlID { get; set; }
        public virtual Point Origin { get; set; } = new Point(0, 0);
        public virtual Dimension Size { get; set; } = new Dimension(0, 0);
        public virtual BoundingBox BoundingBox => new BoundingBox(Origin, Size);
        public virtual uint Style { get; set; }
        public virtual uint ExStyle { get; set; }
        public virtual string Caption { get; set; } = "";
        public virtual __Usual ToolTipText { get; set; }
        public virtual Font ControlFont { get; set; }

        /// <summary>VO Control:Font(oFont): sets the font when one is given; gives the font.</summary>
        public virtual __Usual Font(params __Usual[] args)
        {
            if (args != null && args.Length > 0 && !args[0].IsNil)
                ControlFont = (Font)__Usual.ToObject(args[0]);
            return ControlFont;
        }

        public virtual __Usual Background { get; set; }
        public virtual Color TextColor { get; set; }
        public virtual __Usual ContextMenu { get; set; }
        public virtual Pointer Pointer { get; set; }
        public virtual __Usual OwnerAlignment { get; set; }
        public virtual FieldSpec FieldSpec { get; set; }
        public virtual string Status { get; set; }
        public virtual bool Modified { get; set; }
        public virtual bool ValueChanged { get; set; }
        public virtual bool IsVisible() => Visible;
        public virtual bool Visible { get; protected set; } = true;
        public virtual bool IsEnabled() => Enabled;
        public virtual bool Enabled { get; protected set; } = true;
        public virtual __Usual ReadOnly { get; set; } = false;
        public virtual int EventReturnValue { get; set; }

        /// <summary>Name of the control's window class (as VO registers it).</summary>
        public virtual string CtlHandleName => GetType().Name;

        private HyperLabel _hyperLabel;

        public virtual HyperLabel HyperLabel
        {
            get => _hyperLabel;
            set => _hyperLabel = value;
        }

        public virtual __Symbol NameSym => _hyperLabel?.NameSym ?? default;
        public virtual string Name => NameSym.ToString();

        /// <summary>The control's value (VO USUAL); setting it marks the control changed.</summary>
        public virtual __Usual Value
        {
            get => _value;
            set
            {
                _value = value;
                ValueChanged = true;
            }
        }

        /// <summary>The value as text.</summary>
        public virtual __Usual TextValue
        {
            get => _value.IsNil ? "" : XSharp.RT.Functions.AsString(_value);
            set => Value = value;
        }

        /// <summary>A usual as text: NIL gives "", a string itself, anything else its VO text form.</summary>
        protected static string TextOf(__Usual value) => value.IsNil ? "" : value.IsString ? (string)value : XSharp.RT.Functions.AsString(value);

        public virtual __Ptr Handle(params __Usual[] args)
        {
            if (!_registered)
            {
                VOGUIClasses.Functions.RegisterHandle(_handle, this);
                _registered = true;
            }
            return _handle;
        }

        private bool _registered;
        public virtual Window GetParent() => __Usual.ToObject(Owner) as Window;

        public virtual __Usual Show(params __Usual[] args)
        {
            Visible = true;
            return __Usual._NIL;
        }

        public virtual __Usual Hide(params __Usual[] args)
        {
            Visible = false;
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

        public virtual __Usual SetFocus(params __Usual[] args)
        {
            VOGUIClasses.Functions.SetFocused(this);
            return __Usual._NIL;
        }
        public virtual __Usual RePaint(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Create(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Dispatch(params __Usual[] args) => 0;
        public virtual __Usual Default(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Resize(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Expose(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual KeyDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual KeyUp(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseButtonDown(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual MouseButtonUp(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual FocusChange(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Notify(params __Usual[] args) => __Usual._NIL;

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

        public virtual __Usual SetExStyle(object style, object enable = null)
        {
            uint s = (uint)ToInt(style);
            object e = Arg(enable);
            if (e == null || (e is bool b && b))
                ExStyle |= s;
            else
                ExStyle &= ~s;
            return __Usual._NIL;
        }

        public virtual bool HasStyle(object style) => (Style & (uint)ToInt(style)) != 0;
        public virtual bool HasExStyle(object style) => (ExStyle & (uint)ToInt(style)) != 0;
        public virtual bool HasBorder() => HasStyle(0x00800000);

        public override __Usual Destroy(params __Usual[] args)
        {
            (__Usual.ToObject(Owner) as Window)?.Controls.Remove(this);
            return __Usual._NIL;
        }

        public override string ToString() => GetType().Name + " " + Name;
    }

    public class TextControl : Control
    {
        public static implicit operator TextControl(__Usual u) => (TextControl)__Usual.ToObject(u);

        public TextControl() { }
        public TextControl(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, style)
        {
            if (IsGiven(text))
                Caption = ToText(text);
        }

        public override __Usual TextValue
        {
            get => Caption ?? "";
            set => Caption = TextOf(value);
        }

        public override __Usual Value
        {
            get => Caption ?? "";
            set
            {
                Caption = value.IsNil ? "" : value.IsString ? (string)value : XSharp.RT.Functions.AsString(value);
                ValueChanged = true;
            }
        }
    }

    public class Button : TextControl
    {
        public Button() { }
        public Button(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }

        public virtual object Image { get; set; }
        public virtual int ImageType { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual __Usual Click(params __Usual[] args)
        {
            (__Usual.ToObject(Owner) as Window)?.ButtonClick(new ControlEvent(this));
            return __Usual._NIL;
        }
    }

    public class PushButton : Button
    {
        public static implicit operator PushButton(__Usual u) => (PushButton)__Usual.ToObject(u);

        public PushButton() { }
        public PushButton(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }
    }

    public class CheckBox : Button
    {
        public static implicit operator CheckBox(__Usual u) => (CheckBox)__Usual.ToObject(u);

        public CheckBox() { }
        public CheckBox(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }

        public virtual bool Checked { get; set; }

        public override __Usual Value
        {
            get => Checked;
            set
            {
                Checked = !value.IsNil && (value.IsLogic ? (bool)value : value.IsNumeric && (long)value != 0);
                ValueChanged = true;
            }
        }

        public override __Usual TextValue
        {
            get => Checked ? ".T." : ".F.";
            set => Checked = value.IsLogic ? (bool)value : TextOf(value) == ".T." || string.Equals(TextOf(value), "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class RadioButton : Button
    {
        public static implicit operator RadioButton(__Usual u) => (RadioButton)__Usual.ToObject(u);

        public RadioButton() { }
        public RadioButton(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }

        public override __Usual Value
        {
            get => Pressed;
            set
            {
                Pressed = !value.IsNil && value.IsLogic && (bool)value;
                ValueChanged = true;
            }
        }
    }

    public class GroupBox : TextControl
    {
        public static implicit operator GroupBox(__Usual u) => (GroupBox)__Usual.ToObject(u);

        public GroupBox() { }
        public GroupBox(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }
    }

    /// <summary>A group of radio buttons; its value is the value of the pressed button.</summary>
    public class RadioButtonGroup : GroupBox
    {
        private readonly List<(RadioButton Button, __Usual Value)> _buttons = new List<(RadioButton, __Usual)>();

        public RadioButtonGroup() { }
        public RadioButtonGroup(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }

        /// <summary>FillUsing({{oRadioButton, uValue}, ...}).</summary>
        public virtual __Usual FillUsing(__Array buttons)
        {
            _buttons.Clear();
            foreach (__Usual entry in buttons)
            {
                __Array pair = entry;
                _buttons.Add(((RadioButton)__Usual.ToObject(pair[0]), pair[1]));
            }
            return __Usual._NIL;
        }

        /// <summary>The n-th radio button of the group (1-based), NIL past the end.</summary>
        public virtual __Usual Button(int n) => n >= 1 && n <= _buttons.Count ? new __Usual(_buttons[n - 1].Button) : __Usual._NIL;

        public override __Usual Value
        {
            get
            {
                foreach (var b in _buttons)
                    if (b.Button.Pressed)
                        return b.Value;
                return __Usual._NIL;
            }
            set
            {
                foreach (var b in _buttons)
                    b.Button.Pressed = b.Value == value;
                ValueChanged = true;
            }
        }

        public override __Usual TextValue
        {
            get => XSharp.RT.Functions.AsString(Value);
            set => Value = value;
        }
    }

    public class FixedText : TextControl
    {
        public static implicit operator FixedText(__Usual u) => (FixedText)__Usual.ToObject(u);

        public FixedText() { }
        public FixedText(object owner, object id = null, object point = null, object dimension = null, object text = null, object style = null)
            : base(owner, id, point, dimension, text, style) { }

        public virtual __Usual SetStandardStyle(params __Usual[] args) => __Usual._NIL;

        public virtual uint DrawStyle { get; set; }

        /// <summary>VO's protected lUseDrawText: the text is drawn with the DrawText flags.</summary>
        protected bool lUseDrawText { get; set; }

        /// <summary>Sets (lEnable true or missing) or clears DrawText flags for the text.</summary>
        public virtual __Usual SetDrawStyle(object style, object enable = null)
        {
            uint s = (uint)ToInt(style);
            if (!(Arg(enable) is bool b) || b) DrawStyle |= s; else DrawStyle &= ~s;
            return __Usual._NIL;
        }
    }

    public class FixedIcon : Control
    {
        public FixedIcon() { }
        public FixedIcon(object owner, object id = null, object point = null, object icon = null, object dimension = null)
            : base(owner, id, point, dimension)
        {
            Icon = Arg(icon) as Icon;
        }

        public virtual Icon Icon { get; set; }

        public virtual __Usual SetIcon(params __Usual[] args)
        {
            Icon = Arg(args, 0) as Icon;
            return __Usual._NIL;
        }
    }

    public class FixedBitmap : Control
    {
        public FixedBitmap() { }
        public FixedBitmap(object owner, object id = null, object point = null, object bitmap = null, object dimension = null)
            : base(owner, id, point, dimension)
        {
            Bitmap = Arg(bitmap) as Bitmap;
        }

        public virtual Bitmap Bitmap { get; set; }
    }

    public class Edit : TextControl
    {
        public Edit() { }
        public Edit(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        public virtual int TextLimit { get; set; }
        public virtual __Usual CurrentText { get => Caption ?? ""; set => Caption = TextOf(value); }
        public virtual Selection Selection { get; set; } = new Selection(0, 0);
        public virtual string Picture { get; set; }

        /// <summary>Formats the edit by a VO picture (e.g. "#####.##") for values of the given type.</summary>
        public virtual __Usual CreateFormattedString(object picture, object type = null, object defaultTemplate = null)
        {
            Picture = ToText(picture) ?? "";
            return __Usual._NIL;
        }
        public virtual string SelectedText { get; set; } = "";
        public virtual bool Overwrite { get; set; }
        public virtual __Usual Clear(params __Usual[] args)
        {
            Caption = "";
            return __Usual._NIL;
        }

        public virtual __Usual SelectAll(params __Usual[] args)
        {
            Selection = new Selection(0, (Caption ?? "").Length);
            return __Usual._NIL;
        }

        public virtual __Usual Copy(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Cut(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Paste(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Undo(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ScrollHorizontal(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ScrollVertical(params __Usual[] args) => __Usual._NIL;
    }

    public class Selection : VObject
    {
        public static implicit operator Selection(__Usual u) => (Selection)__Usual.ToObject(u);

        public Selection() { }

        public Selection(object start, object finish)
        {
            Start = ToInt(start);
            Finish = ToInt(finish);
        }

        public virtual int Start { get; set; }
        public virtual int Finish { get; set; }
    }

    public class SingleLineEdit : Edit
    {
        public static implicit operator SingleLineEdit(__Usual u) => (SingleLineEdit)__Usual.ToObject(u);

        public SingleLineEdit() { }
        public SingleLineEdit(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        /// <summary>Text set by code raises the owner's EditChange, as a single-line edit's EN_CHANGE does on WM_SETTEXT.</summary>
        public override __Usual TextValue { get => base.TextValue; set { base.TextValue = value; GetParent()?.EditChange(new ControlEvent(this)); } }
        /// <summary>With a numeric field spec the edit's value is the number its text reads, as VO's FieldSpec:Val gives it.</summary>
        public override __Usual Value { get => FieldSpec?.ValType == "N" ? XSharp.RT.Functions.Val(base.Value) : base.Value; set { base.Value = value; GetParent()?.EditChange(new ControlEvent(this)); } }

        public virtual bool AutoFocusChange { get; set; }

        /// <summary>VO's protected wFocusSel: what is selected when the edit gets the focus.</summary>
        protected int wFocusSel { get; set; }
        public virtual string CueBanner { get; private set; } = "";

        /// <summary>The grey hint text shown while the edit is empty.</summary>
        public virtual __Usual SetCueBanner(object text, object showWhenFocused = null)
        {
            CueBanner = ToText(text) ?? "";
            return true;
        }
        public virtual bool FocusSelect { get; set; }
    }

    public class MultiLineEdit : Edit
    {
        public static implicit operator MultiLineEdit(__Usual u) => (MultiLineEdit)__Usual.ToObject(u);

        public MultiLineEdit() { }
        public MultiLineEdit(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        public virtual int LineCount => (Caption ?? "").Split('\n').Length;
        /// <summary>GetLine(nLine, nMaxLength): the line's text, cut to nMaxLength characters when one is given.</summary>
        public virtual string GetLine(int line, int maxLength)
        {
            string text = GetLine(line);
            return maxLength > 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        public virtual string GetLine(int line)
        {
            string[] lines = (Caption ?? "").Replace("\r", "").Split('\n');
            return line >= 1 && line <= lines.Length ? lines[line - 1] : "";
        }
    }

    /// <summary>A list of text items with values; positions are 1-based, 0 means no selection.</summary>
    public class BaseListBox : TextControl
    {
        protected readonly List<(string Text, __Usual Value)> Items = new List<(string, __Usual)>();
        private int _current;

        public BaseListBox() { }
        public BaseListBox(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        public virtual int ItemCount => Items.Count;

        public virtual int AddItem(object text, object position = null, object value = null)
        {
            // Called in the clipper form, AddItem(new __Usual[] { cItem, nItemNumber, uRetValue }), the array holds the arguments.
            if (text is __Usual[] args)
                return AddItem(args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 ? args[1] : position, args.Length > 2 ? args[2] : value);
            string t = ToText(text) ?? "";
            __Usual v = IsGiven(value) ? new __Usual(Arg(value)) : (__Usual)t;
            int pos = ToInt(position);
            if (pos <= 0 || pos > Items.Count)
            {
                Items.Add((t, v));
                return Items.Count;
            }
            Items.Insert(pos - 1, (t, v));
            if (_current >= pos)
                _current++;
            return pos;
        }

        public virtual bool DeleteItem(object position)
        {
            int pos = ToInt(position);
            if (pos < 1 || pos > Items.Count)
                return false;
            Items.RemoveAt(pos - 1);
            if (_current == pos)
                _current = 0;
            else if (_current > pos)
                _current--;
            return true;
        }

        public virtual __Usual Clear(params __Usual[] args)
        {
            Items.Clear();
            _current = 0;
            return __Usual._NIL;
        }

        public virtual __Usual DeleteAll(params __Usual[] args) => Clear();

        /// <summary>Fills from an array of texts or of {text, value} pairs.</summary>
        public virtual __Usual FillUsing(object contents, object textField = null, object valueField = null)
        {
            // Called in the clipper form, FillUsing(new __Usual[] { aContents }), the array holds the arguments.
            if (contents is __Usual[] args)
                return FillUsing(args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 ? args[1] : textField, args.Length > 2 ? args[2] : valueField);
            Clear();
            object c = Arg(contents);
            if (c is __Array a)
            {
                foreach (__Usual e in a)
                {
                    if (e.IsArray)
                    {
                        __Array pair = e;
                        AddItem(pair.Length > 0 ? XSharp.RT.Functions.AsString(pair[0]) : "", null, pair.Length > 1 ? pair[1] : pair[0]);
                    }
                    else
                    {
                        AddItem(XSharp.RT.Functions.AsString(e), null, e);
                    }
                }
            }
            return __Usual._NIL;
        }

        public virtual string GetItem(object position, object length = null)
        {
            int pos = ToInt(position);
            return pos >= 1 && pos <= Items.Count ? Items[pos - 1].Text : "";
        }

        public virtual __Usual GetItemValue(object position)
        {
            int pos = ToInt(position);
            return pos >= 1 && pos <= Items.Count ? Items[pos - 1].Value : __Usual._NIL;
        }

        public virtual bool SetItemValue(object value, object position)
        {
            int pos = ToInt(position);
            if (pos < 1 || pos > Items.Count) return false;
            Items[pos - 1] = (Items[pos - 1].Text, new __Usual(Arg(value)));
            return true;
        }

        public virtual int FindItem(object text, object exact = null, object start = null)
        {
            string t = ToText(text) ?? "";
            bool ex = Arg(exact) is bool b && b;
            for (int i = Math.Max(ToInt(start), 0); i < Items.Count; i++)
            {
                if (ex ? Items[i].Text == t : Items[i].Text.StartsWith(t, StringComparison.OrdinalIgnoreCase))
                    return i + 1;
            }
            return 0;
        }

        public virtual int FindItemValue(object value)
        {
            __Usual v = new __Usual(Arg(value));
            for (int i = 0; i < Items.Count; i++)
                if (Items[i].Value == v)
                    return i + 1;
            return 0;
        }

        public virtual __Usual SelectItem(object position)
        {
            int pos = ToInt(position);
            _current = pos >= 1 && pos <= Items.Count ? pos : 0;
            return _current != 0;
        }

        public virtual bool IsSelected(object position) => ToInt(position) == _current && _current != 0;

        public virtual int CurrentItemNo
        {
            get => _current;
            set => SelectItem(value);
        }

        public virtual string CurrentItem
        {
            get => _current == 0 ? "" : Items[_current - 1].Text;
            set => _current = FindItem(value, true);
        }

        public virtual __Usual CurrentText
        {
            get => CurrentItem;
            set
            {
                int pos = FindItem(TextOf(value), true);
                if (pos != 0)
                    _current = pos;
            }
        }

        public override __Usual Value
        {
            get => _current == 0 ? __Usual._NIL : Items[_current - 1].Value;
            set
            {
                _current = FindItemValue(value);
                ValueChanged = true;
            }
        }

        public override __Usual TextValue
        {
            get => CurrentItem;
            set => CurrentItem = TextOf(value);
        }

        public virtual int SelectedCount => _current == 0 ? 0 : 1;
        public virtual int FirstSelected() => _current;
        public virtual int NextSelected() => 0;
    }

    public class ListBox : BaseListBox
    {
        public static implicit operator ListBox(__Usual u) => (ListBox)__Usual.ToObject(u);

        public ListBox() { }
        public ListBox(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }
    }

    public class ComboBox : ListBox
    {
        public static implicit operator ComboBox(__Usual u) => (ComboBox)__Usual.ToObject(u);

        private string _editText;

        public ComboBox() { }
        public ComboBox(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        /// <summary>The text in the edit part: the selected item's text unless other text was typed.</summary>
        public override __Usual CurrentText
        {
            get => _editText ?? CurrentItem;
            set
            {
                _editText = TextOf(value);
                int pos = FindItem(_editText, true);
                if (pos != 0)
                    SelectItem(pos);
            }
        }

        public virtual bool ShowDropDown(params __Usual[] args) => true;
        public virtual int TextLimit { get; set; }
    }

    public class ComboBoxEx : ComboBox
    {
        public ComboBoxEx() { }
        public ComboBoxEx(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        public virtual ImageList ImageList { get; set; }
    }

    public class ScrollBar : Control
    {
        public static implicit operator ScrollBar(__Usual u) => (ScrollBar)__Usual.ToObject(u);

        public ScrollBar() { }
        public ScrollBar(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        public virtual Range Range { get; set; } = new Range(0, 100);
        public virtual int ThumbPosition { get; set; }
        public virtual int PageSize { get; set; }
        public virtual int UnitSize { get; set; } = 1;
        public virtual int BlockSize { get; set; } = 10;
        public override __Usual Value
        {
            get => ThumbPosition;
            set => ThumbPosition = value.IsNil ? 0 : (int)value;
        }
    }

    public class HorizontalScrollBar : ScrollBar
    {
        public HorizontalScrollBar() { }
        public HorizontalScrollBar(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }
    }

    public class VerticalScrollBar : ScrollBar
    {
        public VerticalScrollBar() { }
        public VerticalScrollBar(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }
    }

    public class WindowVerticalScrollBar : VerticalScrollBar
    {
        public WindowVerticalScrollBar() { }
        public WindowVerticalScrollBar(object owner) : base(owner) { }
    }

    public class WindowHorizontalScrollBar : HorizontalScrollBar
    {
        public WindowHorizontalScrollBar() { }
        public WindowHorizontalScrollBar(object owner) : base(owner) { }
    }

    public class ProgressBar : Control
    {
        public static implicit operator ProgressBar(__Usual u) => (ProgressBar)__Usual.ToObject(u);

        public ProgressBar() { }
        public ProgressBar(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }

        public virtual Range Range { get; set; } = new Range(0, 100);
        public virtual int Position { get; set; }
        public virtual int UnitSize { get; set; } = 1;

        public virtual __Usual Advance(params __Usual[] args)
        {
            int step = args != null && args.Length > 0 && !args[0].IsNil ? (int)args[0] : UnitSize;
            Position = Math.Min(Range.Max, Position + step);
            return Position;
        }

        public override __Usual Value
        {
            get => Position;
            set => Position = value.IsNil ? 0 : (int)value;
        }
    }

    public class DateTimePicker : TextControl
    {
        public static implicit operator DateTimePicker(__Usual u) => (DateTimePicker)__Usual.ToObject(u);

        public DateTimePicker() { }
        public DateTimePicker(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, null, style) { }

        /// <summary>The date shown (a DATE in a usual; NULL_DATE when none).</summary>
        public virtual __Usual SelectedDate { get; set; } = new __Date(DateTime.Today);

        /// <summary>The time part as text, "HH:MM:SS".</summary>
        public virtual string SelectedTime { get; set; } = "00:00:00";

        public virtual __Usual SetDateTime(object date, object time = null)
        {
            object d = Arg(date);
            if (d is __Date vd) SelectedDate = vd;
            else if (d is DateTime dt) SelectedDate = new __Date(dt);
            if (IsGiven(time))
                SelectedTime = ToText(time);
            return __Usual._NIL;
        }

        public virtual string Format { get; set; }
        public virtual bool NullFormat { get; set; }

        public override __Usual Value
        {
            get => SelectedDate;
            set
            {
                SelectedDate = value.IsNil ? (__Usual)__Date.NullDate() : value.IsDate ? value : (__Usual)new __Date((DateTime)value);
                ValueChanged = true;
            }
        }

        public override __Usual TextValue
        {
            get => SelectedDate.IsDate ? ((__Date)SelectedDate).ToString() : "";
            set => SelectedDate = value.IsDate ? value : (__Usual)XSharp.RT.Functions.CToD(TextOf(value));
        }
    }

    public class CustomControl : Control
    {
        public static implicit operator CustomControl(__Usual u) => (CustomControl)__Usual.ToObject(u);

        public CustomControl() { }
        public CustomControl(object owner, object id = null, object point = null, object dimension = null, object style = null)
            : base(owner, id, point, dimension, style) { }
    }

    public class StatusBar : Control
    {
        public static implicit operator StatusBar(__Usual u) => (StatusBar)__Usual.ToObject(u);

        private readonly Dictionary<int, string> _items = new Dictionary<int, string>();

        public StatusBar() { }
        public StatusBar(object owner, object id = null, object style = null) : base(owner, id, null, null, style) { }

        public virtual string Text { get; set; } = "";

        public virtual __Usual SetText(object text, object item = null)
        {
            int i = ToInt(item);
            if (i == 0)
                Text = ToText(text) ?? "";
            else
                _items[i] = ToText(text) ?? "";
            return __Usual._NIL;
        }

        public virtual string GetText(object item = null) => ToInt(item) == 0 ? Text : _items.TryGetValue(ToInt(item), out string t) ? t : "";
        public virtual __Usual AddItem(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual SetMessage(params __Usual[] args) => SetText(args != null && args.Length > 0 ? __Usual.ToObject(args[0]) : "");
        public virtual __Usual DisplayKeyboard(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual DisplayTime(params __Usual[] args) => __Usual._NIL;
    }
}
