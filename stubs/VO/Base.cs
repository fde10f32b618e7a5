// Stand-in for the VO GUI classes' common base (VObject), geometry (Point, Dimension, BoundingBox, Range)
// and drawing objects (Font, Color, Brush, Pen, Pointer, Icon, Bitmap, ImageList, ResourceID, HyperLabel,
// FieldSpec). Plain classes: they keep the values the code gives them.
using System;
using System.Collections.Generic;
using XSharp;

namespace VO
{
    /// <summary>Base of the VO class library objects; converts into a usual like any VO object.</summary>
    public abstract class VObject
    {
        public static implicit operator __Usual(VObject o) => new __Usual(o);
        public static explicit operator VObject(__Usual u) => (VObject)__Usual.ToObject(u);

        /// <summary>Takes the value out of a usual handed in as object.</summary>
        internal static object Arg(object o) => o is __Usual u ? __Usual.ToObject(u) : o;

        internal static bool IsGiven(object o) => Arg(o) != null;

        /// <summary>The n-th (0-based) Clipper argument's value, null when not passed.</summary>
        internal static object Arg(__Usual[] args, int n) => args != null && n < args.Length ? __Usual.ToObject(args[n]) : null;

        internal static int ToInt(object o, int defaultValue = 0)
        {
            o = Arg(o);
            return o == null ? defaultValue : (int)new __Usual(o);
        }

        internal static string ToText(object o)
        {
            o = Arg(o);
            return o == null ? null : o is string s ? s : o is __Symbol sym ? sym.ToString() : o.ToString();
        }

        public virtual __Usual Destroy(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual Axit(params __Usual[] args) => __Usual._NIL;
    }

    public class Point : VObject
    {
        public static implicit operator Point(__Usual u) => (Point)__Usual.ToObject(u);

        public Point() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Point(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1)) { }

        public Point(object x, object y)
        {
            X = ToInt(x);
            Y = ToInt(y);
        }

        public virtual int X { get; set; }
        public virtual int Y { get; set; }

        public override string ToString() => "(" + X + "," + Y + ")";
    }

    public class Dimension : VObject
    {
        public static implicit operator Dimension(__Usual u) => (Dimension)__Usual.ToObject(u);

        public Dimension() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Dimension(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1)) { }

        public Dimension(object width, object height)
        {
            Width = ToInt(width);
            Height = ToInt(height);
        }

        public virtual int Width { get; set; }
        public virtual int Height { get; set; }

        public override string ToString() => Width + "x" + Height;
    }

    public class BoundingBox : VObject
    {
        public static implicit operator BoundingBox(__Usual u) => (BoundingBox)__Usual.ToObject(u);

        public BoundingBox() : this(new Point(0, 0), new Dimension(0, 0)) { }

        public BoundingBox(object origin, object extent)
        {
            Point p = Arg(origin) as Point ?? new Point(0, 0);
            Dimension d = Arg(extent) as Dimension ?? (Arg(extent) is Point q ? new Dimension(q.X - p.X, q.Y - p.Y) : new Dimension(0, 0));
            Left = p.X;
            Bottom = p.Y;
            Width = d.Width;
            Height = d.Height;
        }

        public virtual int Left { get; set; }
        public virtual int Bottom { get; set; }
        public virtual int Width { get; set; }
        public virtual int Height { get; set; }
        public virtual int Right { get => Left + Width; set => Width = value - Left; }
        public virtual int Top { get => Bottom + Height; set => Height = value - Bottom; }
        public virtual Point Origin { get => new Point(Left, Bottom); set { Left = value.X; Bottom = value.Y; } }
        public virtual Dimension Extent { get => new Dimension(Width, Height); set { Width = value.Width; Height = value.Height; } }
        public virtual Dimension Size { get => Extent; set => Extent = value; }
        public virtual Point Center => new Point(Left + Width / 2, Bottom + Height / 2);

        public virtual bool PointInside(Point p) => p.X >= Left && p.X < Right && p.Y >= Bottom && p.Y < Top;

        public virtual BoundingBox Union(BoundingBox other)
        {
            int l = Math.Min(Left, other.Left), b = Math.Min(Bottom, other.Bottom);
            int r = Math.Max(Right, other.Right), t = Math.Max(Top, other.Top);
            return new BoundingBox(new Point(l, b), new Dimension(r - l, t - b));
        }
    }

    public class Range : VObject
    {
        public static implicit operator Range(__Usual u) => (Range)__Usual.ToObject(u);

        public Range() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Range(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1)) { }

        public Range(object min, object max)
        {
            Min = ToInt(min);
            Max = ToInt(max);
        }

        public virtual int Min { get; set; }
        public virtual int Max { get; set; }
    }

    public class Color : VObject
    {
        public static implicit operator Color(__Usual u) => (Color)__Usual.ToObject(u);

        public Color() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Color(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2)) { }

        /// <summary>A standard colour number (0 black ... 15 white) or a COLORREF, or red/green/blue.</summary>
        public Color(object red, object green = null, object blue = null)
        {
            if (IsGiven(green) || IsGiven(blue))
            {
                Red = ToInt(red);
                Green = ToInt(green);
                Blue = ToInt(blue);
            }
            else
            {
                uint v = (uint)ToInt(red);
                if (v <= 15)
                {
                    uint[] table = { 0x000000, 0xFFFFFF, 0x0000FF, 0x00FF00, 0xFF0000, 0x800000, 0x008000, 0x000080, 0xC0C0C0, 0x808080, 0x800080, 0x808000, 0x008080, 0xFF00FF, 0xFFFF00, 0x00FFFF };
                    v = table[v];
                }
                Red = (int)(v & 0xFF);
                Green = (int)((v >> 8) & 0xFF);
                Blue = (int)((v >> 16) & 0xFF);
            }
        }

        public virtual int Red { get; set; }
        public virtual int Green { get; set; }
        public virtual int Blue { get; set; }
        public virtual uint ColorRef => (uint)(Red | (Green << 8) | (Blue << 16));
    }

    public class Brush : VObject
    {
        public static implicit operator Brush(__Usual u) => (Brush)__Usual.ToObject(u);

        public Brush() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Brush(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1)) { }

        public Brush(object color, object hatch = null)
        {
            Color = Arg(color) as Color ?? (IsGiven(color) ? new Color(color) : null);
            Hatch = ToInt(hatch);
        }

        public virtual Color Color { get; set; }
        public virtual int Hatch { get; set; }
        public virtual __Ptr Handle() => IntPtr.Zero;
    }

    public class Pen : VObject
    {
        public static implicit operator Pen(__Usual u) => (Pen)__Usual.ToObject(u);

        public Pen() { }

        public Pen(object color, object style = null, object width = null)
        {
            Color = Arg(color) as Color ?? (IsGiven(color) ? new Color(color) : null);
            Style = ToInt(style);
            Width = ToInt(width, 1);
        }

        public virtual Color Color { get; set; }
        public virtual int Style { get; set; }
        public virtual int Width { get; set; }
    }

    public class Font : VObject
    {
        public static implicit operator Font(__Usual u) => (Font)__Usual.ToObject(u);

        public Font() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Font(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2)) { }

        /// <summary>VO Font(kFont, nPointSize, sTypeFace).</summary>
        public Font(object family, object pointSize = null, object typeFace = null)
        {
            if (IsGiven(pointSize))
            {
                Family = ToInt(family);
                PointSize = ToInt(pointSize);
            }
            else
            {
                PointSize = ToInt(family);
            }
            FaceName = ToText(typeFace);
        }

        public virtual int Family { get; set; }
        public virtual int PointSize { get; set; }
        public virtual string FaceName { get; set; }
        public virtual bool Bold { get; set; }
        public virtual bool Italic { get; set; }
        public virtual bool Underline { get; set; }
        public virtual bool Strikethru { get; set; }
        public virtual bool Normal { get; set; }
        public virtual int Height { get => PointSize; set => PointSize = value; }
        public virtual int Width { get; set; }
        public virtual void Create(params __Usual[] args) { }
        public virtual void ConvPntToDim(params __Usual[] args) { }
        public virtual __Ptr Handle() => IntPtr.Zero;
    }

    /// <summary>A mouse pointer (VO Pointer(nPointerType)).</summary>
    public class Pointer : VObject
    {
        public static implicit operator Pointer(__Usual u) => (Pointer)__Usual.ToObject(u);

        public Pointer() { }

        public Pointer(object pointerType)
        {
            PointerType = Arg(pointerType);
        }

        public virtual object PointerType { get; }
        public virtual __Ptr Handle() => IntPtr.Zero;
    }

    /// <summary>A resource name or number, with the module it comes from.</summary>
    public class ResourceID : VObject
    {
        public static implicit operator ResourceID(__Usual u) => (ResourceID)__Usual.ToObject(u);

        public ResourceID() { }

        public ResourceID(object id, object module = null)
        {
            ID = Arg(id);
            Module = Arg(module) is IntPtr p ? p : IntPtr.Zero;
        }

        public virtual object ID { get; protected set; }
        public virtual IntPtr Module { get; protected set; }
        public virtual __Ptr Handle() => Module;
        public override string ToString() => ID?.ToString() ?? "";
    }

    public class Icon : VObject
    {
        public static implicit operator Icon(__Usual u) => (Icon)__Usual.ToObject(u);

        public Icon() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public Icon(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3)) { }

        public Icon(object resourceID, object loadOption = null, object width = null, object height = null)
        {
            ResourceID = Arg(resourceID);
            Width = ToInt(width, 32);
            Height = ToInt(height, 32);
        }

        public virtual object ResourceID { get; }
        public virtual int Width { get; }
        public virtual int Height { get; }
        public virtual Dimension Size => new Dimension(Width, Height);
        public virtual __Ptr Handle() => IntPtr.Zero;
        public virtual __Ptr Handle(object type) => IntPtr.Zero;
    }

    public class Bitmap : VObject
    {
        public static implicit operator Bitmap(__Usual u) => (Bitmap)__Usual.ToObject(u);

        public Bitmap() { }

        public Bitmap(object resourceID, object loadOption = null, object width = null, object height = null)
        {
            ResourceID = Arg(resourceID);
            Width = ToInt(width);
            Height = ToInt(height);
        }

        public virtual object ResourceID { get; }
        public virtual int Width { get; }
        public virtual int Height { get; }
        public virtual Dimension Size => new Dimension(Width, Height);
        public virtual __Ptr Handle() => IntPtr.Zero;
    }

    /// <summary>A list of images (icons or bitmaps), referred to by 1-based position.</summary>
    public class ImageList : VObject
    {
        public static implicit operator ImageList(__Usual u) => (ImageList)__Usual.ToObject(u);

        private readonly List<object> _images = new List<object>();

        public ImageList() { }

        public ImageList(object count, object dimension = null, object image = null, object color = null, object grow = null)
        {
            Capacity = ToInt(count);
            ImageSize = Arg(dimension) as Dimension ?? new Dimension(16, 16);
            Flags = ToInt(color);
            if (IsGiven(image))
                Add(image);
        }

        public virtual int Capacity { get; }
        public virtual Dimension ImageSize { get; }
        public virtual int Flags { get; }
        public virtual int ImageCount => _images.Count;

        /// <summary>Whether the drag image is shown, and where (ImageList_DragEnter/DragMove/DragLeave/EndDrag).</summary>
        public virtual bool DragShown { get; private set; }
        public virtual object DragPosition { get; private set; }

        public virtual bool DragEnter(object point, object window = null)
        {
            DragPosition = Arg(point);
            DragShown = true;
            return true;
        }

        public virtual bool DragMove(object point, object window = null)
        {
            DragPosition = Arg(point);
            return true;
        }

        public virtual bool DragLeave(object window = null)
        {
            DragShown = false;
            return true;
        }

        public virtual bool EndDrag(params __Usual[] args)
        {
            DragShown = false;
            DragPosition = null;
            return true;
        }

        public virtual int Add(object image)
        {
            _images.Add(Arg(image));
            return _images.Count;
        }

        public virtual int AddMask(object image, object mask) => Add(image);
        public virtual object GetImage(int position) => position >= 1 && position <= _images.Count ? _images[position - 1] : null;
        public virtual void SetOverlayImageIndex(params __Usual[] args) { }
        public virtual __Ptr Handle() => IntPtr.Zero;
    }

    /// <summary>Name, caption, description and help context of a control or field.</summary>
    public class HyperLabel : VObject
    {
        public static implicit operator HyperLabel(__Usual u) => (HyperLabel)__Usual.ToObject(u);

        public HyperLabel() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public HyperLabel(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3)) { }

        public HyperLabel(object name, object caption = null, object description = null, object helpContext = null)
        {
            object n = Arg(name);
            NameSym = n is __Symbol s ? s : new __Symbol(ToText(n) ?? "");
            Caption = ToText(caption) ?? "";
            Description = ToText(description) ?? "";
            HelpContext = ToText(helpContext) ?? "";
        }

        public virtual __Symbol NameSym { get; set; }
        public virtual string Name => NameSym.ToString();
        public virtual string Caption { get; set; }
        public virtual string Description { get; set; }
        public virtual string HelpContext { get; set; }

        /// <summary>The text shown for the label: its caption.</summary>
        public virtual string AsString() => Caption;
    }

    /// <summary>A field's type, length and decimals (VO FieldSpec), used to format values of a column.</summary>
    public class FieldSpec : VObject
    {
        public static implicit operator FieldSpec(__Usual u) => (FieldSpec)__Usual.ToObject(u);

        public FieldSpec() { }

        /// <summary>The Clipper-convention form: the arguments as one array.</summary>
        public FieldSpec(params __Usual[] args) : this(Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3)) { }

        public FieldSpec(object hyperLabel, object type = null, object length = null, object decimals = null)
        {
            HyperLabel = Arg(hyperLabel) as HyperLabel ?? new HyperLabel(hyperLabel);
            ValType = ToText(type) ?? "C";
            Length = ToInt(length);
            Decimals = ToInt(decimals);
        }

        public virtual HyperLabel HyperLabel { get; set; }
        public virtual __Symbol NameSym => HyperLabel?.NameSym ?? default;
        public virtual string ValType { get; set; }
        public virtual int Length { get; set; }
        public virtual int Decimals { get; set; }
        public virtual string Picture { get; set; }
        public virtual bool Required { get; set; }

        /// <summary>The value as text: numbers with the spec's decimals.</summary>
        public virtual string Transform(object value)
        {
            __Usual u = new __Usual(Arg(value));
            if (u.IsNumeric)
                return ((double)u).ToString("F" + Decimals, System.Globalization.CultureInfo.InvariantCulture);
            return XSharp.RT.Functions.AsString(u);
        }

        public virtual __Usual Val(string text)
        {
            if (ValType == "N")
                return XSharp.RT.Functions.Val(text);
            return text;
        }
    }
}

namespace VO
{
    /// <summary>A file's path, as the VO system class FileSpec: Find tells whether it exists.</summary>
    public class FileSpec : VObject
    {
        public FileSpec() { }

        public FileSpec(object fullPath)
        {
            FullPath = ToText(fullPath) ?? "";
        }

        public virtual string FullPath { get; set; } = "";
        public virtual string FileName { get => System.IO.Path.GetFileNameWithoutExtension(FullPath); }
        public virtual string Extension { get => System.IO.Path.GetExtension(FullPath); }
        public virtual string Path { get => System.IO.Path.GetDirectoryName(FullPath) ?? ""; }
        public virtual bool Find(params __Usual[] args) => System.IO.File.Exists(FullPath);
        public virtual long Size => System.IO.File.Exists(FullPath) ? new System.IO.FileInfo(FullPath).Length : 0;

        public virtual bool Delete(params __Usual[] args)
        {
            if (!System.IO.File.Exists(FullPath)) return false;
            System.IO.File.Delete(FullPath);
            return true;
        }
    }
}
