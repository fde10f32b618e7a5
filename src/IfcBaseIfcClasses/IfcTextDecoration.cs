/*
 * Wraps a string for use as an IValueStruct. The implicit operators let a string and this type be
 * assigned to each other without casts.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcTextDecoration : IValueStruct
    {
        string value;

        /// <summary>
        /// Any string is accepted, including null and "", and stored unchanged.
        /// </summary>
        public IfcTextDecoration(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcTextDecoration ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTextDecoration(string netValue)
        {
            return new IfcTextDecoration(netValue);
        }

        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
