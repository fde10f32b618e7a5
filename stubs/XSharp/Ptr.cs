// Stand-in for the X# runtime's PTR (a raw pointer, void* in compiled code), as handed to and returned
// from the VO Win32 functions and Handle(): converts both ways to IntPtr and void*.
using System;

namespace XSharp
{
    public readonly struct __Ptr : IEquatable<__Ptr>
    {
        public readonly IntPtr Value;

        public __Ptr(IntPtr value)
        {
            Value = value;
        }

        public static readonly __Ptr Zero = default;

        public static implicit operator __Ptr(IntPtr p) => new __Ptr(p);
        public static implicit operator IntPtr(__Ptr p) => p.Value;
        public static unsafe implicit operator __Ptr(void* p) => new __Ptr((IntPtr)p);
        public static unsafe implicit operator void*(__Ptr p) => (void*)p.Value;
        public static implicit operator __Ptr(__Psz p) => new __Ptr(p.Address);
        public static implicit operator __Usual(__Ptr p) => new __Usual(p.Value);
        public static implicit operator __Ptr(__Usual u) => new __Ptr((IntPtr)u);
        public static explicit operator long(__Ptr p) => (long)p.Value;
        public static explicit operator int(__Ptr p) => (int)p.Value;
        public static explicit operator uint(__Ptr p) => (uint)p.Value;

        public static bool operator ==(__Ptr a, __Ptr b) => a.Value == b.Value;
        public static bool operator !=(__Ptr a, __Ptr b) => a.Value != b.Value;
        public static bool operator ==(__Ptr a, IntPtr b) => a.Value == b;
        public static bool operator !=(__Ptr a, IntPtr b) => a.Value != b;
        public static bool operator ==(IntPtr a, __Ptr b) => a == b.Value;
        public static bool operator !=(IntPtr a, __Ptr b) => a != b.Value;

        public bool Equals(__Ptr other) => Value == other.Value;
        public override bool Equals(object obj) => obj is __Ptr p && p.Value == Value || obj is IntPtr i && i == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => "0x" + ((long)Value).ToString("X8");
    }
}
