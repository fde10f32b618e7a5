/*
 * Wraps a string as a simple value. IfcActorRole and IfcAddress convert Attributes entries through
 * it, so a null entry yields an IfcText holding null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcText : IfcSimpleValue, ISelectValueType, IValueStruct
    {
        string value;

        public IfcText(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcText ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcText(string netValue)
        {
            return new IfcText(netValue);
        }

        /// <summary>
        /// Returns the wrapped string unchanged, null included.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
