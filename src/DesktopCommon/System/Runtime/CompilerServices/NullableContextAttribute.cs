/*
 * Attribute carrying a single nullability flag byte for a class, struct, delegate, method or
 * interface, set once by the constructor and exposed through a readonly field.
 */
#nullable disable

using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte value)
        {
            Flag = value;
        }
    }
}
