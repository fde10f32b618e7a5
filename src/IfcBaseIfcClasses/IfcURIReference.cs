/*
 * Wraps a string as a simple value. The text is neither parsed as a URI nor checked, so any
 * string, including "", is accepted.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcURIReference : IfcSimpleValue, ISelectValueType, IValueStruct
    {
        string value;

        public IfcURIReference(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcURIReference ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcURIReference(string netValue)
        {
            return new IfcURIReference(netValue);
        }

        /// <summary>
        /// Gives the stored string back unchanged, null included.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
