/*
 * Wraps a string so it can be passed where IValueStruct is expected. Implicit conversions run to
 * and from string in both directions.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcBoxAlignment : IValueStruct
    {
        string value;

        public IfcBoxAlignment(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcBoxAlignment ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcBoxAlignment(string netValue)
        {
            return new IfcBoxAlignment(netValue);
        }

        /// <summary>
        /// A null wrapped string comes back as null, not as an empty string.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }
}
