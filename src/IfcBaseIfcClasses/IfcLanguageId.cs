/*
 * Wraps a string as an IValueStruct, converting implicitly to and from string.
 * default(IfcLanguageId) holds a null string.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLanguageId : IValueStruct
    {
        string value;

        public IfcLanguageId(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcLanguageId ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns the string as an object, so a null value gives null rather than an empty string.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcLanguageId(string netValue)
        {
            return new IfcLanguageId(netValue);
        }

        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }
}
