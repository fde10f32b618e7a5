// Stand-in for the X# runtime's PSZ type (XSharp.__Psz): a pointer to a zero-terminated ANSI string.
using System;
using System.Runtime.InteropServices;

namespace XSharp
{
    public readonly struct __Psz : IEquatable<__Psz>
    {
        public readonly IntPtr Address;

        public __Psz(IntPtr address)
        {
            Address = address;
        }

        public unsafe __Psz(void* address)
        {
            Address = (IntPtr)address;
        }

        /// <summary>Allocates unmanaged memory for the string; it stays until the process ends (as VO's String2Psz).</summary>
        public __Psz(string value)
        {
            Address = value == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(value);
        }

        public bool IsEmpty => Address == IntPtr.Zero;

        public static implicit operator IntPtr(__Psz p) => p.Address;

        /// <summary>A string handed where a PSZ is wanted is copied to unmanaged memory (kept, as VO's String2Psz).</summary>
        public static implicit operator __Psz(string s) => new __Psz(s);
        public static implicit operator __Psz(IntPtr p) => new __Psz(p);
        public static unsafe implicit operator void*(__Psz p) => (void*)p.Address;
        public static unsafe implicit operator byte*(__Psz p) => (byte*)p.Address;
        public static explicit operator string(__Psz p) => p.ToString();

        public static bool operator ==(__Psz a, __Psz b) => a.Address == b.Address;
        public static bool operator !=(__Psz a, __Psz b) => a.Address != b.Address;
        public bool Equals(__Psz other) => Address == other.Address;
        public override bool Equals(object obj) => obj is __Psz p && p.Address == Address;
        public override int GetHashCode() => Address.GetHashCode();
        public override string ToString() => Address == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(Address);
    }
}
