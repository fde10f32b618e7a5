// Stand-in for the X# runtime's USUAL type (XSharp.__Usual): a value of any type, NIL by default.
// Written from the legacy parts' calls: implicit conversions both ways, the comparison and arithmetic
// operators, ToObject, the VO "inexact" string comparison and indexing of a contained array.
using System;
using System.Globalization;

namespace XSharp
{
    public readonly struct __Usual : IIndexer, IComparable, IEquatable<__Usual>
    {
        private readonly object _value;

        /// <summary>The NIL value (no value at all).</summary>
        public static readonly __Usual _NIL = default;

        public __Usual(object value)
        {
            // A usual never nests: wrapping a boxed usual takes its value.
            if (value is __Usual u)
                value = u._value;
            else if (value is __Float f)
                value = f.Value;
            else if (value is __Ptr ptr)
                value = ptr.Value;
            _value = Normalize(value);
        }

        private static object Normalize(object value)
        {
            switch (value)
            {
                case null: return null;
                case short s: return (int)s;
                case ushort us: return (int)us;
                case byte b: return (int)b;
                case sbyte sb: return (int)sb;
                case uint ui: return ui <= int.MaxValue ? (object)(int)ui : (long)ui;
                case ulong ul: return ul <= long.MaxValue ? (object)(long)ul : (double)ul;
                case float fl: return (double)fl;
                case DateTime dt: return new __Date(dt);
                case IntPtr p: return p;
                case DBNull: return null;
                default: return value;
            }
        }

        /// <summary>The contained object, null for NIL.</summary>
        public object Value => _value;

        public bool IsNil => _value == null;
        public bool IsString => _value is string;
        public bool IsNumeric => _value is int || _value is long || _value is double || _value is decimal;
        public bool IsLong => _value is int || _value is long;
        public bool IsFloat => _value is double || _value is decimal;
        public bool IsLogic => _value is bool;
        public bool IsDate => _value is __Date;
        public bool IsArray => _value is __Array;
        public bool IsSymbol => _value is __Symbol;
        public bool IsPtr => _value is IntPtr || _value is __Psz;
        public bool IsObject => _value != null && !IsString && !IsNumeric && !IsLogic && !IsDate && !IsArray && !IsSymbol && !IsPtr && !(_value is Codeblock);
        public bool IsCodeblock => _value is Codeblock;

        public static object ToObject(__Usual u) => u._value;
        /// <summary>The object a value stands for, where the value is already an object (an untyped property of the VO classes); a boxed USUAL gives its content.</summary>
        public static object ToObject(object o) => o is __Usual u ? u._value : o;

        public object ToObject() => _value;

        // ---------- conversions into a usual ----------
        public static implicit operator __Usual(int v) => new __Usual(v);
        public static implicit operator __Usual(uint v) => new __Usual(v);
        public static implicit operator __Usual(long v) => new __Usual(v);
        public static implicit operator __Usual(ulong v) => new __Usual(v);
        public static implicit operator __Usual(short v) => new __Usual(v);
        public static implicit operator __Usual(ushort v) => new __Usual(v);
        public static implicit operator __Usual(byte v) => new __Usual(v);
        public static implicit operator __Usual(sbyte v) => new __Usual(v);
        public static implicit operator __Usual(double v) => new __Usual(v);
        public static implicit operator __Usual(float v) => new __Usual(v);
        public static implicit operator __Usual(decimal v) => new __Usual(v);
        public static implicit operator __Usual(bool v) => new __Usual(v);
        public static implicit operator __Usual(string v) => new __Usual(v);
        public static implicit operator __Usual(DateTime v) => new __Usual(v);
        public static implicit operator __Usual(IntPtr v) => new __Usual(v);
        public static implicit operator __Usual(__Float v) => new __Usual(v.Value);
        public static implicit operator __Usual(__Date v) => new __Usual(v);
        public static implicit operator __Usual(__Symbol v) => new __Usual(v);
        public static implicit operator __Usual(__Psz v) => new __Usual(v);
        public static implicit operator __Usual(__Array v) => new __Usual(v);
        public static implicit operator __Usual(Codeblock v) => new __Usual(v);
        public static implicit operator __Usual(Delegate v) => new __Usual(v);
        public static implicit operator __Usual(Array v) => new __Usual(v);
        public static implicit operator __Usual(Exception v) => new __Usual(v);
        public static implicit operator __Usual(System.Globalization.CultureInfo v) => new __Usual(v);

        /// <summary>The X# compiler's conversion of any object into a usual, called by name.</summary>
        public static __Usual op_Implicit(object v) => new __Usual(v);

        // ---------- conversions out of a usual ----------
        public static implicit operator int(__Usual u) => (int)u.ToLong();
        public static implicit operator uint(__Usual u) => unchecked((uint)u.ToLong());
        public static implicit operator long(__Usual u) => u.ToLong();
        public static implicit operator ulong(__Usual u) => unchecked((ulong)u.ToLong());
        public static implicit operator short(__Usual u) => (short)u.ToLong();
        public static implicit operator ushort(__Usual u) => (ushort)u.ToLong();
        public static implicit operator byte(__Usual u) => (byte)u.ToLong();
        public static implicit operator sbyte(__Usual u) => (sbyte)u.ToLong();
        public static implicit operator double(__Usual u) => u.ToDouble();
        public static implicit operator float(__Usual u) => (float)u.ToDouble();
        public static implicit operator decimal(__Usual u) => u._value is decimal d ? d : (decimal)u.ToDouble();
        public static implicit operator bool(__Usual u) => u.ToLogic();
        public static implicit operator string(__Usual u) => u.ToStringValue();
        public static implicit operator DateTime(__Usual u) => u.ToDate();
        public static implicit operator IntPtr(__Usual u) => u.ToPtr();
        public static implicit operator __Float(__Usual u) => new __Float(u.ToDouble());
        public static implicit operator __Date(__Usual u) => u._value is __Date d ? d : u._value == null ? __Date.NullDate() : throw Mismatch(u, "DATE");
        public static implicit operator __Symbol(__Usual u) => u._value is __Symbol s ? s : u._value is string str ? new __Symbol(str) : u._value == null ? default : throw Mismatch(u, "SYMBOL");
        public static implicit operator __Psz(__Usual u) => u._value is __Psz p ? p : u._value is IntPtr ip ? new __Psz(ip) : u._value == null ? default : throw Mismatch(u, "PSZ");
        public static implicit operator __Array(__Usual u) => u._value == null ? null : u._value as __Array ?? throw Mismatch(u, "ARRAY");
        public static implicit operator Codeblock(__Usual u) => u._value == null ? null : u._value as Codeblock ?? throw Mismatch(u, "CODEBLOCK");
        public static unsafe implicit operator void*(__Usual u) => (void*)u.ToPtr();
        public static unsafe implicit operator __Usual(void* p) => new __Usual((IntPtr)p);

        private static InvalidCastException Mismatch(__Usual u, string target)
            => new InvalidCastException("Conversion error from USUAL (" + u.TypeName + ") to " + target);

        internal string TypeName => _value == null ? "NIL" : _value.GetType().Name;

        internal long ToLong()
        {
            switch (_value)
            {
                case null: return 0;
                case int i: return i;
                case long l: return l;
                case double d: return (long)Math.Truncate(d);
                case decimal m: return (long)decimal.Truncate(m);
                case bool b: return b ? 1 : 0;
                case IntPtr p: return (long)p;
                case __Psz z: return (long)z.Address;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case char c: return c;
                default: throw Mismatch(this, "LONG");
            }
        }

        internal double ToDouble()
        {
            switch (_value)
            {
                case null: return 0;
                case int i: return i;
                case long l: return l;
                case double d: return d;
                case decimal m: return (double)m;
                case Enum e: return Convert.ToDouble(e, CultureInfo.InvariantCulture);
                default: throw Mismatch(this, "FLOAT");
            }
        }

        internal bool ToLogic()
        {
            switch (_value)
            {
                case null: return false;
                case bool b: return b;
                case int i: return i != 0;
                case long l: return l != 0;
                default: throw Mismatch(this, "LOGIC");
            }
        }

        internal string ToStringValue()
        {
            switch (_value)
            {
                case null: return null;
                case string s: return s;
                case __Symbol sym: return sym.ToString();
                case __Psz psz: return psz.ToString();
                case char c: return c.ToString();
                default: throw Mismatch(this, "STRING");
            }
        }

        internal DateTime ToDate()
        {
            switch (_value)
            {
                case null: return DateTime.MinValue;
                case __Date d: return d.ToDateTime();
                default: throw Mismatch(this, "DATE");
            }
        }

        internal IntPtr ToPtr()
        {
            switch (_value)
            {
                case null: return IntPtr.Zero;
                case IntPtr p: return p;
                case __Psz z: return z.Address;
                case int i: return (IntPtr)i;
                case long l: return (IntPtr)l;
                default: throw Mismatch(this, "PTR");
            }
        }

        // ---------- comparisons ----------
        /// <summary>Exact equality (the X# == operator).</summary>
        public static bool operator ==(__Usual a, __Usual b) => ExactEquals(a, b);
        public static bool operator !=(__Usual a, __Usual b) => !ExactEquals(a, b);
        public static bool operator ==(__Usual a, __Symbol b) => ExactEquals(a, b);
        public static bool operator !=(__Usual a, __Symbol b) => !ExactEquals(a, b);
        public static bool operator ==(__Symbol a, __Usual b) => ExactEquals(a, b);
        public static bool operator !=(__Symbol a, __Usual b) => !ExactEquals(a, b);
        public static bool operator ==(__Usual a, string b) => ExactEquals(a, b);
        public static bool operator !=(__Usual a, string b) => !ExactEquals(a, b);
        public static bool operator ==(string a, __Usual b) => ExactEquals(a, b);
        public static bool operator !=(string a, __Usual b) => !ExactEquals(a, b);

        /// <summary>VO's "=" comparison: strings compare up to the right operand's length unless SetExact is on.</summary>
        public static bool __InexactEquals(__Usual a, __Usual b)
        {
            if (a._value is string || a._value is __Symbol)
            {
                if (b._value is string || b._value is __Symbol)
                    return RuntimeState.StringEquals(a.ToStringValue(), b.ToStringValue());
            }
            return ExactEquals(a, b);
        }

        public static bool __InexactNotEquals(__Usual a, __Usual b)
        {
            if ((a._value is string || a._value is __Symbol) && (b._value is string || b._value is __Symbol))
                return !RuntimeState.StringEquals(a.ToStringValue(), b.ToStringValue());
            return !ExactEquals(a, b);
        }

        private static bool ExactEquals(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x == null || y == null)
                return x == null && y == null;
            if (IsNumber(x) && IsNumber(y))
            {
                if (x is decimal || y is decimal)
                    return Convert.ToDecimal(x, CultureInfo.InvariantCulture) == Convert.ToDecimal(y, CultureInfo.InvariantCulture);
                if (x is double || y is double)
                    return Convert.ToDouble(x, CultureInfo.InvariantCulture) == Convert.ToDouble(y, CultureInfo.InvariantCulture);
                return Convert.ToInt64(x, CultureInfo.InvariantCulture) == Convert.ToInt64(y, CultureInfo.InvariantCulture);
            }
            if ((x is string || x is __Symbol) && (y is string || y is __Symbol))
            {
                if (x is __Symbol sx && y is __Symbol sy)
                    return sx == sy;
                return string.Equals(a.ToStringValue(), b.ToStringValue(), StringComparison.Ordinal);
            }
            if (x is __Date dx && y is __Date dy)
                return dx == dy;
            if (x is bool bx && y is bool by)
                return bx == by;
            if (x is IntPtr || x is __Psz || y is IntPtr || y is __Psz)
                return a.IsPtr && b.IsPtr && a.ToPtr() == b.ToPtr();
            if (x.GetType().IsValueType && y.GetType().IsValueType)
                return x.Equals(y);
            return ReferenceEquals(x, y);
        }

        private static bool IsNumber(object o) => o is int || o is long || o is double || o is decimal || o is Enum;

        private static int Compare(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x == null || y == null)
            {
                if (x == null && y == null) return 0;
                if (x == null && b.IsNumeric) return 0.0.CompareTo(b.ToDouble());
                if (y == null && a.IsNumeric) return a.ToDouble().CompareTo(0.0);
                return x == null ? -1 : 1;
            }
            if (IsNumber(x) && IsNumber(y))
            {
                if (x is decimal || y is decimal)
                    return Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y, CultureInfo.InvariantCulture));
                return Convert.ToDouble(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(y, CultureInfo.InvariantCulture));
            }
            if ((x is string || x is __Symbol) && (y is string || y is __Symbol))
                return RuntimeState.StringCompare(a.ToStringValue(), b.ToStringValue());
            if (x is __Date dx && y is __Date dy)
                return dx.CompareTo(dy);
            if (x is bool bx && y is bool by)
                return bx.CompareTo(by);
            if (x is IComparable cx && x.GetType() == y.GetType())
                return cx.CompareTo(y);
            throw new InvalidOperationException("Values of types " + a.TypeName + " and " + b.TypeName + " cannot be compared");
        }

        public static bool operator <(__Usual a, __Usual b) => Compare(a, b) < 0;
        public static bool operator >(__Usual a, __Usual b) => Compare(a, b) > 0;
        public static bool operator <=(__Usual a, __Usual b) => Compare(a, b) <= 0;
        public static bool operator >=(__Usual a, __Usual b) => Compare(a, b) >= 0;

        public static bool operator true(__Usual u) => u.ToLogic();
        public static bool operator false(__Usual u) => !u.ToLogic();
        public static __Usual operator !(__Usual u) => !u.ToLogic();

        // ---------- arithmetic ----------
        public static __Usual operator +(__Usual a, __Usual b)
        {
            if (a._value is string || b._value is string)
            {
                if ((a._value is string || a.IsNil) && (b._value is string || b.IsNil))
                    return (a.ToStringValue() ?? "") + (b.ToStringValue() ?? "");
                throw new InvalidOperationException("Cannot add " + a.TypeName + " and " + b.TypeName);
            }
            if (a._value is __Date da && b.IsNumeric) return da.AddDays((int)b.ToLong());
            if (b._value is __Date db && a.IsNumeric) return db.AddDays((int)a.ToLong());
            return Arith(a, b, '+');
        }

        public static __Usual operator -(__Usual a, __Usual b)
        {
            if (a._value is __Date da)
            {
                if (b._value is __Date db) return (da.ToDateTime() - db.ToDateTime()).Days;
                return da.AddDays(-(int)b.ToLong());
            }
            if (a._value is string sa && b._value is string sb)
                return sa.TrimEnd() + sb + new string(' ', sa.Length - sa.TrimEnd().Length);
            return Arith(a, b, '-');
        }

        public static __Usual operator *(__Usual a, __Usual b) => Arith(a, b, '*');
        public static __Usual operator /(__Usual a, __Usual b) => Arith(a, b, '/');
        public static __Usual operator %(__Usual a, __Usual b) => Arith(a, b, '%');
        public static __Usual operator -(__Usual a) => Arith(0, a, '-');
        public static __Usual operator +(__Usual a) => a;
        public static __Usual operator ++(__Usual a) => Arith(a, 1, '+');
        public static __Usual operator --(__Usual a) => Arith(a, 1, '-');
        public static __Usual operator &(__Usual a, __Usual b) => a._value is bool || b._value is bool ? (__Usual)(a.ToLogic() & b.ToLogic()) : (__Usual)(a.ToLong() & b.ToLong());
        public static __Usual operator |(__Usual a, __Usual b) => a._value is bool || b._value is bool ? (__Usual)(a.ToLogic() | b.ToLogic()) : (__Usual)(a.ToLong() | b.ToLong());

        private static __Usual Arith(__Usual a, __Usual b, char op)
        {
            if (!(a.IsNumeric || a.IsNil) || !(b.IsNumeric || b.IsNil))
                throw new InvalidOperationException("Arithmetic on " + a.TypeName + " and " + b.TypeName);
            if (a._value is decimal || b._value is decimal)
            {
                decimal x = a, y = b;
                switch (op)
                {
                    case '+': return x + y;
                    case '-': return x - y;
                    case '*': return x * y;
                    case '/': return x / y;
                    default: return x % y;
                }
            }
            if (a._value is double || b._value is double || op == '/')
            {
                double x = a.ToDouble(), y = b.ToDouble();
                double r;
                switch (op)
                {
                    case '+': r = x + y; break;
                    case '-': r = x - y; break;
                    case '*': r = x * y; break;
                    case '/':
                        r = x / y;
                        // Integer division that comes out even stays an integer, as in VO.
                        if (!(a._value is double) && !(b._value is double) && y != 0 && r == Math.Truncate(r) && Math.Abs(r) <= int.MaxValue)
                            return (int)r;
                        break;
                    default: r = x % y; break;
                }
                return r;
            }
            long lx = a.ToLong(), ly = b.ToLong();
            long lr;
            switch (op)
            {
                case '+': lr = lx + ly; break;
                case '-': lr = lx - ly; break;
                case '*': lr = lx * ly; break;
                default: lr = lx % ly; break;
            }
            if (lr >= int.MinValue && lr <= int.MaxValue)
                return (int)lr;
            return lr;
        }

        // ---------- indexing of a contained array or indexer ----------
        public __Usual this[int index]
        {
            get
            {
                if (_value is IIndexer ix) return ix[index];
                if (_value is string s) return s[index].ToString();
                throw new InvalidOperationException("USUAL of type " + TypeName + " cannot be indexed");
            }
            set
            {
                if (_value is IIndexer ix) ix[index] = value;
                else throw new InvalidOperationException("USUAL of type " + TypeName + " cannot be indexed");
            }
        }

        public __Usual this[int index, int index2]
        {
            get => this[index][index2];
            set
            {
                __Usual inner = this[index];
                inner[index2] = value;
            }
        }

        public __Usual this[string name]
        {
            get => RT.Functions.IVarGet(_value, name);
            set => RT.Functions.IVarPut(_value, name, value);
        }

        // ---------- object members ----------
        public bool Equals(__Usual other) => ExactEquals(this, other);
        public override bool Equals(object obj) => obj is __Usual u ? ExactEquals(this, u) : ExactEquals(this, new __Usual(obj));
        public override int GetHashCode() => _value == null ? 0 : _value is string s ? StringComparer.Ordinal.GetHashCode(s) : _value.GetHashCode();
        public int CompareTo(object obj) => Compare(this, obj is __Usual u ? u : new __Usual(obj));

        public override string ToString()
        {
            switch (_value)
            {
                case null: return "NIL";
                case bool b: return b ? ".T." : ".F.";
                case double d: return d.ToString(CultureInfo.InvariantCulture);
                default: return _value.ToString();
            }
        }
    }
}

namespace XSharp
{
    /// <summary>The kinds of value a usual holds (as UsualType() returns them).</summary>
    public enum __UsualType : byte
    {
        Void = 0,
        Long = 1,
        Date = 2,
        Float = 3,
        Array = 5,
        Object = 6,
        String = 7,
        Logic = 8,
        Codeblock = 9,
        Symbol = 10,
        Psz = 17,
        Ptr = 18,
    }
}
