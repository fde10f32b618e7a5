// Stand-in for the X# runtime's WrappedException: the exception that carries a value thrown with
// VO's BREAK statement (which may be any value, also NIL).
using System;

namespace XSharp
{
    public class WrappedException : Exception
    {
        public WrappedException(object value)
            : base("BREAK " + (value is __Usual u ? u.ToString() : value?.ToString() ?? "NIL"))
        {
            Value = value is __Usual w ? w : new __Usual(value);
        }

        /// <summary>The value thrown.</summary>
        public __Usual Value { get; }
    }
}
