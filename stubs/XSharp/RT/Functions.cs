// Stand-in for the X# runtime's XSharp.RT functions (the VO dialect's untyped functions: arrays, usual
// tests and conversions, late binding, dates, numbers) that the legacy parts call.
// VO positions are 1-based; 0 means "not found".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace XSharp.RT
{
    public static partial class Functions
    {
        // UsualType() results
        public const uint UsualTypeNil = 0;
        public const uint UsualTypeLong = 1;
        public const uint UsualTypeDate = 2;
        public const uint UsualTypeFloat = 3;
        public const uint UsualTypeArray = 5;
        public const uint UsualTypeObject = 6;
        public const uint UsualTypeString = 7;
        public const uint UsualTypeLogic = 8;
        public const uint UsualTypeCodeblock = 9;
        public const uint UsualTypeSymbol = 10;
        public const uint UsualTypePtr = 18;
        public const uint UsualTypePsz = 17;

        /// <summary>The NIL value, as VO code names it.</summary>
        public static readonly __Usual NIL = __Usual._NIL;

        // ---------- tests ----------
        public static bool Empty(__Usual u)
        {
            object v = u.Value;
            switch (v)
            {
                case null: return true;
                case string s: return string.IsNullOrWhiteSpace(s);
                case int i: return i == 0;
                case long l: return l == 0;
                case double d: return d == 0;
                case decimal m: return m == 0;
                case bool b: return !b;
                case __Date dt: return dt.IsEmpty;
                case __Array a: return a.Length == 0;
                case __Symbol sym: return string.IsNullOrEmpty(sym.ToString());
                case IntPtr p: return p == IntPtr.Zero;
                case __Psz z: return z.IsEmpty;
                default: return false;
            }
        }

        public static bool Empty(object o) => Empty(new __Usual(o));

        public static bool IsNil(__Usual u) => u.IsNil;
        public static bool IsString(__Usual u) => u.IsString;
        public static bool IsNumeric(__Usual u) => u.IsNumeric;
        public static bool IsLong(__Usual u) => u.IsLong;
        public static bool IsFloat(__Usual u) => u.IsFloat;
        public static bool IsLogic(__Usual u) => u.IsLogic;
        public static bool IsDate(__Usual u) => u.IsDate;
        public static bool IsArray(__Usual u) => u.IsArray;
        public static bool IsSymbol(__Usual u) => u.IsSymbol;
        public static bool IsPtr(__Usual u) => u.IsPtr;
        public static bool IsObject(__Usual u) => u.IsObject;
        public static bool IsObject(object o) => new __Usual(o).IsObject;
        public static bool IsCodeBlock(__Usual u) => u.IsCodeblock;

        public static uint UsualType(__Usual u)
        {
            switch (u.Value)
            {
                case null: return UsualTypeNil;
                case int _: case long _: return UsualTypeLong;
                case double _: case decimal _: return UsualTypeFloat;
                case string _: return UsualTypeString;
                case bool _: return UsualTypeLogic;
                case __Date _: return UsualTypeDate;
                case __Array _: return UsualTypeArray;
                case __Symbol _: return UsualTypeSymbol;
                case Codeblock _: return UsualTypeCodeblock;
                case __Psz _: return UsualTypePsz;
                case IntPtr _: return UsualTypePtr;
                default: return UsualTypeObject;
            }
        }

        public static string ValType(__Usual u)
        {
            switch (UsualType(u))
            {
                case UsualTypeNil: return "U";
                case UsualTypeLong: case UsualTypeFloat: return "N";
                case UsualTypeString: case UsualTypePsz: return "C";
                case UsualTypeLogic: return "L";
                case UsualTypeDate: return "D";
                case UsualTypeArray: return "A";
                case UsualTypeSymbol: return "#";
                case UsualTypeCodeblock: return "B";
                case UsualTypePtr: return "-";
                default: return "O";
            }
        }

        /// <summary>Sets a NIL parameter to its default value.</summary>
        public static void Default(ref __Usual u, __Usual defaultValue)
        {
            if (u.IsNil)
                u = defaultValue;
        }

        // ---------- classes and late binding ----------
        private static bool TypeIsNamed(Type t, string className)
        {
            for (; t != null; t = t.BaseType)
                if (string.Equals(t.Name, className, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public static bool IsInstanceOf(object o, string className)
        {
            o = LateBinding.Unwrap(o);
            return o != null && TypeIsNamed(o.GetType(), className);
        }

        public static bool IsInstanceOfUsual(__Usual u, string className) => IsInstanceOf(u.Value, className);
        public static bool IsInstanceOfUsual(object o, string className) => IsInstanceOf(o, className);

        public static __Symbol ClassName(object o)
        {
            o = LateBinding.Unwrap(o);
            return o == null ? new __Symbol("") : new __Symbol(o.GetType().Name);
        }

        public static __Usual IVarGet(object o, string name) => LateBinding.Get(o, name);
        public static __Usual IVarGet(__Usual o, string name) => LateBinding.Get(o.Value, name);
        public static __Usual IVarPut(object o, string name, __Usual value)
        {
            LateBinding.Put(o, name, value);
            return value;
        }
        public static __Usual IVarPut(__Usual o, string name, __Usual value) => IVarPut(o.Value, name, value);

        public static bool IsAccess(object o, string name) => LateBinding.HasAccess(o, name);
        public static bool IsAssign(object o, string name) => LateBinding.HasAssign(o, name);
        public static bool IsMethod(object o, string name) => LateBinding.IsMethod(o, name);
        public static bool IsMethod(__Usual o, string name) => LateBinding.IsMethod(o.Value, name);
        public static bool IVarGetInfo(object o, string name) => LateBinding.HasAccess(o, name);

        public static __Usual Send(object o, string method, params __Usual[] args) => LateBinding.Send(o, method, args);
        public static __Usual Send(__Usual o, string method, params __Usual[] args) => LateBinding.Send(o.Value, method, args);
        public static __Usual __InternalSend(object o, string method, params __Usual[] args) => LateBinding.Send(o, method, args);
        public static __Usual __InternalSend(__Usual o, string method, params __Usual[] args) => LateBinding.Send(o.Value, method, args);

        /// <summary>Calls the method on every object of the array; returns the array.</summary>
        public static __Array ASend(__Array a, string method, params __Usual[] args)
        {
            foreach (__Usual u in a.ToArray())
                LateBinding.Send(u.Value, method, args);
            return a;
        }

        public static __Usual Eval(__Usual block, params __Usual[] args)
        {
            switch (block.Value)
            {
                case Codeblock cb: return cb.Eval(args);
                case Delegate d: return new DelegateCodeblock(d).Eval(args);
                case null: return __Usual._NIL;
                default: return LateBinding.Send(block.Value, "Eval", args);
            }
        }

        // ---------- symbols ----------
        public static __Symbol String2Symbol(string s) => new __Symbol(s);
        public static string Symbol2String(__Symbol s) => s.ToString();
        public static __Symbol AsSymbol(__Usual u) => u.Value is __Symbol s ? s : new __Symbol(AsString(u));

        // ---------- arrays ----------
        public static __Array ArrayCreate(uint length) => __Array.Create((int)length);
        public static __Array ArrayNew(uint length) => __Array.Create((int)length);

        /// <summary>A two-dimensional array: rows elements, each an array of columns NIL elements.</summary>
        public static __Array ArrayNew(long rows, long columns)
        {
            __Array a = __Array.Create((int)rows);
            for (int i = 0; i < (int)rows; i++)
                a[i] = __Array.Create((int)columns);
            return a;
        }

        public static __Usual AAdd(__Array a, __Usual value)
        {
            a.Add(value);
            return value;
        }

        public static __Usual AAdd(__Array a, object value) => AAdd(a, new __Usual(value));

        public static uint ALen(__Array a) => a == null ? 0u : (uint)a.Length;

        public static __Usual ATail(__Array a) => a == null || a.Length == 0 ? __Usual._NIL : a[a.Length - 1];

        private static bool Matches(__Usual element, __Usual search, bool exact)
        {
            if (search.Value is Codeblock || search.Value is Delegate)
                return Eval(search, element);
            return exact ? element == search : __Usual.__InexactEquals(element, search);
        }

        /// <summary>The 1-based position of the first element equal to the value (or for which a codeblock is true).</summary>
        public static uint AScan(__Array a, __Usual search) => AScan(a, search, 1, -1, false);
        public static uint AScan(__Array a, object search) => AScan(a, new __Usual(search), 1, -1, false);
        public static uint AScan(__Array a, __Usual search, __Usual start) => AScan(a, search, start.IsNil ? 1 : (int)start, -1, false);
        public static uint AScan(__Array a, __Usual search, __Usual start, __Usual count) => AScan(a, search, start.IsNil ? 1 : (int)start, count.IsNil ? -1 : (int)count, false);
        public static uint AScanExact(__Array a, __Usual search) => AScan(a, search, 1, -1, true);
        public static uint AScanExact(__Array a, object search) => AScan(a, new __Usual(search), 1, -1, true);

        private static uint AScan(__Array a, __Usual search, int start, int count, bool exact)
        {
            if (a == null) return 0;
            int end = count < 0 ? a.Length : Math.Min(a.Length, start - 1 + count);
            for (int i = Math.Max(start, 1) - 1; i < end; i++)
                if (Matches(a[i], search, exact))
                    return (uint)(i + 1);
            return 0;
        }

        /// <summary>VO ADel: removes the element, shifts the rest down and puts NIL at the end (the length stays).</summary>
        public static __Array ADel(__Array a, uint position)
        {
            if (position >= 1 && position <= a.Length)
            {
                a.RemoveAt((int)position - 1);
                a.Add(__Usual._NIL);
            }
            return a;
        }

        /// <summary>VO AIns: shifts the elements up from the position, losing the last one, and puts NIL there.</summary>
        public static __Array AIns(__Array a, uint position)
        {
            if (position >= 1 && position <= a.Length)
            {
                a.Insert((int)position - 1, __Usual._NIL);
                a.RemoveAt(a.Length - 1);
            }
            return a;
        }

        public static __Array ASize(__Array a, uint length)
        {
            a.Resize((int)length);
            return a;
        }

        public static __Array AClone(__Array a) => a?.Clone();

        public static __Array ACloneShallow(__Array a) => a == null ? null : new __Array(a.ToArray());

        public static __Array AFill(__Array a, __Usual value) => AFill(a, value, 1, (uint)a.Length);

        /// <summary>AFill with start and count as usuals: a NIL start is 1, a NIL count runs to the end.</summary>
        public static __Array AFill(__Array a, __Usual value, __Usual start, __Usual count)
        {
            uint nStart = start.IsNil ? 1u : (uint)start;
            uint nCount = count.IsNil ? (uint)Math.Max(0, a.Length - (int)nStart + 1) : (uint)count;
            return AFill(a, value, nStart, nCount);
        }

        public static __Array AFill(__Array a, __Usual value, int start, int count) => AFill(a, value, (uint)start, (uint)count);

        public static __Array AFill(__Array a, __Usual value, uint start, uint count)
        {
            for (int i = (int)start - 1; i < a.Length && i < start - 1 + count; i++)
                a[i] = value;
            return a;
        }

        public static __Array AEval(__Array a, __Usual block) => AEval(a, block, 1, (uint)(a?.Length ?? 0));

        public static __Array AEval(__Array a, __Usual block, uint start, uint count)
        {
            if (a == null) return a;
            for (int i = (int)start - 1; i < a.Length && i < start - 1 + count; i++)
                Eval(block, a[i], i + 1);
            return a;
        }

        public static __Array ACopy(__Array source, __Array target) => ACopy(source, target, 1, (uint)source.Length, 1);

        public static __Array ACopy(__Array source, __Array target, uint start, uint count, uint targetPos)
        {
            for (int i = 0; i < count && start - 1 + i < source.Length && targetPos - 1 + i < target.Length; i++)
                target[(int)(targetPos - 1 + i)] = source[(int)(start - 1 + i)];
            return target;
        }

        /// <summary>Sorts in place; the codeblock gets two elements and returns true when the first goes first.</summary>
        public static __Array ASort(__Array a, __Usual start, __Usual count, __Usual order)
        {
            if (a == null) return a;
            int from = start.IsNil ? 0 : (int)start - 1;
            int n = count.IsNil ? a.Length - from : Math.Min((int)count, a.Length - from);
            List<__Usual> part = a.Items.GetRange(from, n);
            Comparison<__Usual> cmp;
            if (order.IsNil)
            {
                cmp = (x, y) => x < y ? -1 : (x > y ? 1 : 0);
            }
            else
            {
                cmp = (x, y) =>
                {
                    if (Eval(order, x, y)) return Eval(order, y, x) ? 0 : -1;
                    return 1;
                };
            }
            // A stable sort, so elements the block rates equal keep their order.
            List<__Usual> sorted = part.Select((u, i) => (u, i)).OrderBy(p => p, Comparer<(__Usual u, int i)>.Create((p, q) =>
            {
                int c = cmp(p.u, q.u);
                return c != 0 ? c : p.i.CompareTo(q.i);
            })).Select(p => p.u).ToList();
            for (int i = 0; i < n; i++)
                a.Items[from + i] = sorted[i];
            return a;
        }

        public static __Array ASort(__Array a, __Usual start, __Usual count, Func<__Usual, __Usual, __Usual> order)
            => ASort(a, start, count, new __Usual((Delegate)order));

        public static __Array ASort(__Array a) => ASort(a, __Usual._NIL, __Usual._NIL, __Usual._NIL);

        // ---------- strings ----------
        public static string AsString(__Usual u)
        {
            switch (u.Value)
            {
                case null: return "NIL";
                case string s: return s;
                case __Symbol sym: return sym.ToString();
                case int _: case long _: case double _: case decimal _: return NTrim(u);
                case bool b: return b ? ".T." : ".F.";
                case __Date d: return DToC(d);
                case __Array a: return a.ToString();
                case __Psz p: return p.ToString();
                default: return u.Value.ToString();
            }
        }

        public static string AsString(object o) => AsString(new __Usual(o));

        public static int AsLong(__Usual u)
        {
            if (u.IsString) return (int)Val(u);
            return u.IsNil ? 0 : (int)u;
        }

        public static string SubStr(string s, __Usual start, __Usual length)
        {
            if (s == null) return "";
            int st = start.IsNil ? 1 : (int)start;
            if (st < 0) st = s.Length + st + 1;
            if (st <= 0) st = 1;
            if (st > s.Length) return "";
            int len = length.IsNil ? s.Length - st + 1 : Math.Min((int)length, s.Length - st + 1);
            return len <= 0 ? "" : s.Substring(st - 1, len);
        }

        public static string SubStr(string s, __Usual start) => SubStr(s, start, __Usual._NIL);
        public static string SubStr2(string s, uint start) => SubStr(s, (int)start, __Usual._NIL);
        public static string SubStr3(string s, uint start, uint length) => SubStr(s, (int)start, (int)length);

        /// <summary>Replaces occurrences of search (from the start-th, count of them) with replace.</summary>
        public static string StrTran(__Usual target, __Usual search, __Usual replace, __Usual start, __Usual count)
        {
            string s = target.IsNil ? "" : (string)target;
            string find = (string)search;
            string with = replace.IsNil ? "" : (string)replace;
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(find)) return s ?? "";
            int first = start.IsNil ? 1 : (int)start;
            int max = count.IsNil ? int.MaxValue : (int)count;
            var sb = new StringBuilder();
            int pos = 0, found = 0, replaced = 0;
            while (true)
            {
                int i = s.IndexOf(find, pos, StringComparison.Ordinal);
                if (i < 0) break;
                found++;
                if (found >= first && replaced < max)
                {
                    sb.Append(s, pos, i - pos).Append(with);
                    replaced++;
                }
                else
                {
                    sb.Append(s, pos, i - pos + find.Length);
                }
                pos = i + find.Length;
            }
            sb.Append(s, pos, s.Length - pos);
            return sb.ToString();
        }

        public static string StrTran(__Usual target, __Usual search) => StrTran(target, search, __Usual._NIL, __Usual._NIL, __Usual._NIL);
        public static string StrTran(__Usual target, __Usual search, __Usual replace) => StrTran(target, search, replace, __Usual._NIL, __Usual._NIL);
        public static string StrTran(__Usual target, __Usual search, __Usual replace, __Usual start) => StrTran(target, search, replace, start, __Usual._NIL);

        public static string PadL(__Usual u, uint length) => PadL(u, length, " ");
        public static string PadL(__Usual u, uint length, string fill)
        {
            string s = u.IsString ? (string)u : AsString(u);
            if (s.Length >= length) return s.Substring(0, (int)length);
            return new string(string.IsNullOrEmpty(fill) ? ' ' : fill[0], (int)length - s.Length) + s;
        }

        public static string PadR(__Usual u, uint length) => PadR(u, length, " ");
        public static string PadR(__Usual u, uint length, string fill)
        {
            string s = u.IsString ? (string)u : AsString(u);
            if (s.Length >= length) return s.Substring(0, (int)length);
            return s + new string(string.IsNullOrEmpty(fill) ? ' ' : fill[0], (int)length - s.Length);
        }

        // ---------- numbers ----------
        /// <summary>VO Val: reads the leading number of a string (decimal point '.' or the set decimal separator).</summary>
        public static __Usual Val(string s)
        {
            if (s == null) return 0;
            s = s.Trim();
            var sb = new StringBuilder();
            bool dot = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (char.IsDigit(c)) sb.Append(c);
                else if ((c == '-' || c == '+') && sb.Length == 0) sb.Append(c);
                else if ((c == '.' || c == RuntimeState.DecimalSep) && !dot) { dot = true; sb.Append('.'); }
                else if (c == ' ' && sb.Length == 0) continue;
                else break;
            }
            string t = sb.ToString();
            if (t.Length == 0 || t == "-" || t == "+" || t == ".") return 0;
            if (!dot && long.TryParse(t, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l))
                return l;
            return double.Parse(t, CultureInfo.InvariantCulture);
        }

        public static __Usual Val(__Usual u) => u.IsNumeric ? u : Val((string)u);

        public static double StrToFloat(string s) => (double)Val(s);

        private static string FormatNumber(double value, int decimals, bool thousands)
        {
            string text = value.ToString((thousands ? "N" : "F") + Math.Max(decimals, 0), CultureInfo.InvariantCulture);
            if (RuntimeState.DecimalSep != '.' || RuntimeState.ThousandSep != ',')
                text = text.Replace(",", "\u0001").Replace(".", RuntimeState.DecimalSep.ToString()).Replace("\u0001", RuntimeState.ThousandSep.ToString());
            return text;
        }

        public static string Str(__Usual value, __Usual length, __Usual decimals)
        {
            double d = value.IsNil ? 0 : (double)value;
            int dec = decimals.IsNil ? (value.IsLong ? 0 : RuntimeState.Decimals) : (int)decimals;
            string text = FormatNumber(d, dec, false);
            int len = length.IsNil ? (value.IsLong ? 10 : RuntimeState.Digits + dec + (dec > 0 ? 1 : 0)) : (int)length;
            if (text.Length > len) return new string('*', len);
            return text.PadLeft(len);
        }

        public static string Str(__Usual value) => Str(value, __Usual._NIL, __Usual._NIL);
        public static string Str(__Usual value, __Usual length) => Str(value, length, __Usual._NIL);

        public static string NTrim(__Usual value)
        {
            if (value.IsLong) return ((long)value).ToString(CultureInfo.InvariantCulture);
            double d = value;
            int dec = value.Value is double && d == Math.Truncate(d) ? 0 : RuntimeState.Decimals;
            if (value.Value is decimal m) return m.ToString(CultureInfo.InvariantCulture).Replace(".", RuntimeState.DecimalSep.ToString());
            return FormatNumber(d, dec, false);
        }

        public static string StrZero(__Usual value, uint length, uint decimals)
        {
            string s = Str(value, (int)length, (int)decimals).Trim();
            bool neg = s.StartsWith("-", StringComparison.Ordinal);
            if (neg) s = s.Substring(1);
            s = s.PadLeft((int)length - (neg ? 1 : 0), '0');
            return neg ? "-" + s : s;
        }

        public static string StrZero(__Usual value, uint length) => StrZero(value, length, 0);

        public static __Float FloatFormat(__Usual value, int digits, int decimals) => new __Float((double)value, digits, decimals);

        public static __Usual Round(__Usual value, int decimals)
        {
            if (value.IsLong && decimals >= 0) return value;
            double r = Math.Round((double)value, Math.Max(decimals, 0), MidpointRounding.AwayFromZero);
            if (decimals < 0)
            {
                double f = Math.Pow(10, -decimals);
                r = Math.Round((double)value / f, MidpointRounding.AwayFromZero) * f;
            }
            return r;
        }

        public static __Usual Integer(__Usual value) => value.IsLong ? value : (__Usual)Math.Truncate((double)value);
        public static int Int(__Usual value) => (int)Math.Truncate((double)value);
        public static __Usual Abs(__Usual value) => value.IsLong ? (__Usual)Math.Abs((long)value) : (__Usual)Math.Abs((double)value);
        public static __Usual Floor(__Usual value) => Math.Floor((double)value);
        public static __Usual Ceil(__Usual value) => Math.Ceiling((double)value);
        public static __Usual Max(__Usual a, __Usual b) => a >= b ? a : b;
        public static __Usual Min(__Usual a, __Usual b) => a <= b ? a : b;

        /// <summary>Reads a number back from text formatted with the picture (thousands separators dropped).</summary>
        public static __Usual Unformat(string text, string picture, string type)
        {
            text = text ?? "";
            switch ((type ?? "C").ToUpperInvariant())
            {
                case "N":
                    string digits = text.Replace(RuntimeState.ThousandSep.ToString(), "");
                    return Val(digits);
                case "L":
                    string t = text.Trim().ToUpperInvariant();
                    return t == "T" || t == "Y" || t == ".T." || t == "J";
                case "D":
                    return CToD(text);
                default:
                    return text;
            }
        }

        // ---------- dates ----------
        public static __Date Today() => new __Date(DateTime.Today);
        public static string DToS(__Date d) => d.IsEmpty ? "        " : d.ToDateTime().ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        public static string DToC(__Date d) => d.ToString();

        public static __Date SToD(string s)
        {
            if (s != null && s.Trim().Length == 8 && DateTime.TryParseExact(s.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                return new __Date(dt);
            return __Date.NullDate();
        }

        public static __Date CToD(string s)
        {
            if (s != null && DateTime.TryParseExact(s.Trim(), RuntimeState.DateFormatNet, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                return new __Date(dt);
            return __Date.NullDate();
        }

        public static __Date CToDAnsi(string s)
        {
            if (s != null && DateTime.TryParseExact(s.Trim(), "yyyy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                return new __Date(dt);
            return __Date.NullDate();
        }

        public static __Date ConDate(uint year, uint month, uint day) => new __Date((int)year, (int)month, (int)day);
        public static uint Year(__Date d) => (uint)d.Year;
        public static uint Month(__Date d) => (uint)d.Month;
        public static uint Day(__Date d) => (uint)d.Day;
        public static uint DoW(__Date d) => d.IsEmpty ? 0u : (uint)d.DayOfWeek + 1;

        // ---------- memory ----------
        public static IntPtr MemAlloc(uint size)
        {
            IntPtr p = Marshal.AllocHGlobal((int)size);
            unsafe
            {
                new Span<byte>((void*)p, (int)size).Clear();
            }
            return p;
        }

        public static ushort MemFree(IntPtr p)
        {
            if (p != IntPtr.Zero)
                Marshal.FreeHGlobal(p);
            return 0;
        }

        public static IntPtr String2Psz(string s) => new __Psz(s).Address;
        public static string Psz2String(__Psz p) => p.ToString();

        // ---------- output ----------
        /// <summary>Writes the values on a new line of the console (VO's ? command).</summary>
        public static void QOut(params __Usual[] values)
        {
            Console.WriteLine(string.Join(" ", (values ?? Array.Empty<__Usual>()).Select(AsString)));
        }

        public static void QQOut(params __Usual[] values)
        {
            Console.Write(string.Join(" ", (values ?? Array.Empty<__Usual>()).Select(AsString)));
        }

        public static __Usual IIF(bool condition, __Usual a, __Usual b) => condition ? a : b;

        // ---------- compiler helpers ----------
        /// <summary>The X# compiler's string "=" (inexact unless SetExact is on).</summary>
        public static bool __StringEquals(string a, string b) => RuntimeState.StringEquals(a, b);
        public static bool __StringNotEquals(string a, string b) => !RuntimeState.StringEquals(a, b);
        public static int __StringCompare(string a, string b) => RuntimeState.StringCompare(a, b);

        // ---------- more VO functions ----------
        public static __Array ArrayBuild() => new __Array();

        public static uint Len(__Usual u)
        {
            switch (u.Value)
            {
                case null: return 0;
                case string s: return (uint)s.Length;
                case __Array a: return (uint)a.Length;
                case __Symbol sym: return (uint)sym.ToString().Length;
                default: throw new InvalidOperationException("Len of " + ValType(u));
            }
        }

        /// <summary>A string of the given length (VO StringAlloc: filled with spaces here).</summary>
        public static string StringAlloc(uint length) => new string(' ', (int)length);
        public static string StringAlloc(string template) => new string(' ', template?.Length ?? 0);

        public static string Pad(__Usual u, int length) => PadR(u, (uint)Math.Max(length, 0));
        public static string Pad(__Usual u, int length, string fill) => PadR(u, (uint)Math.Max(length, 0), fill);

        public static string CMonth(__Date d) => d.IsEmpty ? "" : d.ToDateTime().ToString("MMMM", CultureInfo.CurrentCulture);
        public static string CDoW(__Date d) => d.IsEmpty ? "" : d.ToDateTime().ToString("dddd", CultureInfo.CurrentCulture);

        /// <summary>Formats a value with a VO picture: "9" digit places, "," thousands separator, "." decimal point.</summary>
        public static string Transform(__Usual value, string picture)
        {
            picture = picture ?? "";
            if (value.IsNumeric)
            {
                int dot = picture.IndexOf('.');
                int decimals = dot < 0 ? 0 : picture.Length - dot - 1;
                bool thousands = picture.Contains(",");
                string text = FormatNumber((double)value, decimals, thousands);
                return picture.Length > 0 && !picture.StartsWith("@", StringComparison.Ordinal) ? text.PadLeft(picture.Length) : text;
            }
            if (value.IsDate) return DToC(value);
            if (value.IsLogic) return (bool)value ? "T" : "F";
            return AsString(value);
        }

        /// <summary>
        /// The entries of a folder that match a file pattern (e.g. "C:\\dir\\*.*"), each as
        /// { name, size, date, time, attributes }; folders (attributes "D") are listed only when
        /// nAttributes holds 16 (FA_DIRECTORY). Either path separator is taken.
        /// </summary>
        public static __Array Directory(string cPattern, __Usual nAttributes)
        {
            var aResult = new __Array();
            string cPath = (cPattern ?? "").Replace('\\', System.IO.Path.DirectorySeparatorChar);
            string cDir = System.IO.Path.GetDirectoryName(cPath);
            string cMask = System.IO.Path.GetFileName(cPath);
            if (string.IsNullOrEmpty(cDir)) cDir = System.IO.Directory.GetCurrentDirectory();
            if (string.IsNullOrEmpty(cMask)) cMask = "*";
            if (!System.IO.Directory.Exists(cDir)) return aResult;
            bool lFolders = nAttributes.IsNumeric && (Convert.ToInt32(nAttributes.Value) & 16) != 0;
            var oInfo = new System.IO.DirectoryInfo(cDir);
            if (lFolders)
            {
                foreach (var oSub in oInfo.GetDirectories(cMask))
                    aResult.Add(new __Array(new __Usual[] { oSub.Name, 0, new __Date(oSub.LastWriteTime.Date), oSub.LastWriteTime.ToString("HH:mm:ss"), "D" }));
            }
            foreach (var oFile in oInfo.GetFiles(cMask))
                aResult.Add(new __Array(new __Usual[] { oFile.Name, oFile.Length, new __Date(oFile.LastWriteTime.Date), oFile.LastWriteTime.ToString("HH:mm:ss"), "" }));
            return aResult;
        }

        /// <summary>Creates the folder; 0 on success, else the error code.</summary>
        public static int DirMake(string path)
        {
            try
            {
                System.IO.Directory.CreateDirectory(path);
                return 0;
            }
            catch (Exception e)
            {
                return e.HResult & 0xFFFF;
            }
        }
    }
}
