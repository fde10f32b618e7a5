// Stand-in for the X# runtime's XSharp.Internal namespace: the attributes the X# compiler puts on
// Clipper-convention methods, VO structures and default parameter values, and the compiler helpers called.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace XSharp.Internal
{
    /// <summary>Marks a method taking its arguments as params __Usual[]; keeps the VO parameter names.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Delegate, AllowMultiple = false)]
    public sealed class ClipperCallingConventionAttribute : Attribute
    {
        public ClipperCallingConventionAttribute(string[] parameterNames)
        {
            ParameterNames = parameterNames ?? Array.Empty<string>();
        }

        public string[] ParameterNames { get; }
    }

    /// <summary>Marks a VO STRUCTURE with its native size and packing.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class VoStructAttribute : Attribute
    {
        public VoStructAttribute(uint size, uint largestMember)
        {
            Size = size;
            LargestMember = largestMember;
        }

        public uint Size { get; }
        public uint LargestMember { get; }
    }

    /// <summary>A default value for an optional parameter (flag 0: the value as given).</summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class DefaultParameterValueAttribute : Attribute
    {
        public DefaultParameterValueAttribute(object value, int flag)
        {
            Value = value;
            Flag = flag;
        }

        public object Value { get; }
        public int Flag { get; }
    }

    /// <summary>Marks the names of a class's late-bound members (the X# compiler's type factory).</summary>
    public static class TypeFactory
    {
    }

    public static class CompilerServices
    {
        /// <summary>Copies the string to unmanaged ANSI memory and records the block for String2PszRelease.</summary>
        public static IntPtr String2Psz(string value, List<IntPtr> allocated)
        {
            if (value == null)
                return IntPtr.Zero;
            IntPtr p = Marshal.StringToHGlobalAnsi(value);
            allocated?.Add(p);
            return p;
        }

        public static void String2PszRelease(List<IntPtr> allocated)
        {
            if (allocated == null)
                return;
            foreach (IntPtr p in allocated)
                Marshal.FreeHGlobal(p);
            allocated.Clear();
        }
    }
}

namespace XSharp
{
    /// <summary>The runtime settings the VO functions read (SetExact, SetDecimalSep, date format, ...).</summary>
    public static class RuntimeState
    {
        public static bool Exact { get; set; }
        public static char DecimalSep { get; set; } = '.';
        public static char ThousandSep { get; set; } = ',';
        public static int Digits { get; set; } = 10;
        public static int Decimals { get; set; } = 2;
        public static bool International { get; set; }
        public static string DateFormat { get; set; } = "MM/DD/YYYY";

        internal static string DateFormatNet => DateFormat.Replace("YYYY", "yyyy").Replace("YY", "yy").Replace("DD", "dd");

        /// <summary>VO string "=": with Exact off, a equals b when a starts with b.</summary>
        internal static bool StringEquals(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            if (Exact)
                return string.Equals(a.TrimEnd(), b.TrimEnd(), StringComparison.Ordinal);
            if (b.Length == 0)
                return true;
            return a.Length >= b.Length && string.CompareOrdinal(a, 0, b, 0, b.Length) == 0;
        }

        internal static int StringCompare(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            return string.CompareOrdinal(a, b);
        }
    }
}
