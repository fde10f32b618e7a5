/*
 * Wraps a string as an IValueStruct, with implicit conversions both ways and no check on its
 * content.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcTextAlignment : IValueStruct
    {
        string value;

        public IfcTextAlignment(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcTextAlignment ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns null for a default-constructed instance, since its string field starts as null.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTextAlignment(string netValue)
        {
            return new IfcTextAlignment(netValue);
        }

        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
