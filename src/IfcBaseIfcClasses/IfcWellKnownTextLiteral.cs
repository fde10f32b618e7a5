/*
 * Wraps a string as an IValueStruct with implicit conversions both ways. The literal text is
 * stored without parsing or checks.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcWellKnownTextLiteral : IValueStruct
    {
        string value;

        public IfcWellKnownTextLiteral(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcWellKnownTextLiteral ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcWellKnownTextLiteral(string netValue)
        {
            return new IfcWellKnownTextLiteral(netValue);
        }

        /// <summary>
        /// Returns the wrapped text as is, so an unset literal gives null rather than "".
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
