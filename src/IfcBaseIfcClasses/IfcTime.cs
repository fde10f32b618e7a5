/*
 * Wraps a string as a simple value. The text is stored as given and is not parsed into a time
 * type.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcTime : IfcSimpleValue, ISelectValueType, IValueStruct
    {
        string value;

        public IfcTime(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcTime ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTime(string netValue)
        {
            return new IfcTime(netValue);
        }

        /// <summary>
        /// Returns the stored text itself, so null stays null.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
