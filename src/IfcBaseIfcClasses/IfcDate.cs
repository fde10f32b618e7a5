using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Keeps a date as an unparsed string. Implicit conversions run both ways with string, and
    /// GetRawValue returns the text unchanged.
    /// </summary>
    public struct IfcDate : IfcSimpleValue, IValueStruct
    {
		private string value;

		public IfcDate(string value) { this.value = value; }

        public static implicit operator string(IfcDate ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDate(string netValue) => new IfcDate(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
