/*
 * Attribute holding nullability flags as a byte array. The single-byte constructor wraps its value
 * in a one-element array, so readers of NullableFlags always see an array.
 */
#nullable disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter |
    AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte value)
        {
            NullableFlags = new byte[] { value };
        }

        public NullableAttribute(byte[] value)
        {
            // The array reference is stored as passed, not copied.
            NullableFlags = value;
        }
    }
}
