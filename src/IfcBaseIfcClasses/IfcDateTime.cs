using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Holds a date-time as an unparsed string, usable as a simple value. It converts implicitly to
    /// and from string without validation.
    /// </summary>
    public struct IfcDateTime : IfcSimpleValue, IValueStruct
    {
		private string value;

		public IfcDateTime(string value) { this.value = value; }

        public static implicit operator string(IfcDateTime ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDateTime(string netValue) => new IfcDateTime(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
