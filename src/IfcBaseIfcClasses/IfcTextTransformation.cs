/*
 * Wraps a string as an IValueStruct, converting implicitly to and from string.
 * default(IfcTextTransformation) wraps null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcTextTransformation : IValueStruct
    {
        string value;

        public IfcTextTransformation(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcTextTransformation ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            // Gives the underlying string as an object, or null when unset. Converting the struct
            // back to a string yields this same reference.
            return value;
        }

        public static implicit operator IfcTextTransformation(string netValue)
        {
            return new IfcTextTransformation(netValue);
        }

        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
