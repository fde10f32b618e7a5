// Stand-in for the X# runtime's FLOAT type (XSharp.__Float): a double with display digits and decimals.
using System;
using System.Globalization;

namespace XSharp
{
    public readonly struct __Float : IComparable<__Float>, IEquatable<__Float>
    {
        public readonly double Value;
        public readonly int Digits;
        public readonly int Decimals;

        public __Float(double value) : this(value, -1, -1)
        {
        }

        public __Float(double value, int digits, int decimals)
        {
            Value = value;
            Digits = digits;
            Decimals = decimals;
        }

        public __Float(double value, int decimals) : this(value, -1, decimals)
        {
        }

        public static implicit operator double(__Float f) => f.Value;
        public static implicit operator __Float(double d) => new __Float(d);
        public static implicit operator __Float(int i) => new __Float(i);
        public static implicit operator __Float(long l) => new __Float(l);
        public static implicit operator __Float(decimal d) => new __Float((double)d);
        public static explicit operator int(__Float f) => (int)f.Value;
        public static explicit operator long(__Float f) => (long)f.Value;
        public static explicit operator uint(__Float f) => (uint)f.Value;
        public static explicit operator decimal(__Float f) => (decimal)f.Value;
        public static explicit operator float(__Float f) => (float)f.Value;

        public static __Float operator +(__Float a, __Float b) => new __Float(a.Value + b.Value, Math.Max(a.Decimals, b.Decimals));
        public static __Float operator -(__Float a, __Float b) => new __Float(a.Value - b.Value, Math.Max(a.Decimals, b.Decimals));
        public static __Float operator *(__Float a, __Float b) => new __Float(a.Value * b.Value);
        public static __Float operator /(__Float a, __Float b) => new __Float(a.Value / b.Value);
        public static __Float operator %(__Float a, __Float b) => new __Float(a.Value % b.Value);
        public static __Float operator -(__Float a) => new __Float(-a.Value, a.Digits, a.Decimals);
        public static __Float operator ++(__Float a) => new __Float(a.Value + 1, a.Digits, a.Decimals);
        public static __Float operator --(__Float a) => new __Float(a.Value - 1, a.Digits, a.Decimals);
        public static bool operator ==(__Float a, __Float b) => a.Value == b.Value;
        public static bool operator !=(__Float a, __Float b) => a.Value != b.Value;
        public static bool operator <(__Float a, __Float b) => a.Value < b.Value;
        public static bool operator >(__Float a, __Float b) => a.Value > b.Value;
        public static bool operator <=(__Float a, __Float b) => a.Value <= b.Value;
        public static bool operator >=(__Float a, __Float b) => a.Value >= b.Value;

        public int CompareTo(__Float other) => Value.CompareTo(other.Value);
        public bool Equals(__Float other) => Value == other.Value;
        public override bool Equals(object obj) => obj is __Float f && f.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Decimals >= 0 ? Value.ToString("F" + Decimals, CultureInfo.InvariantCulture) : Value.ToString(CultureInfo.InvariantCulture);
    }
}
