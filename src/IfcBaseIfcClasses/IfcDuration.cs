using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Keeps a duration as an unparsed string, usable as a simple value or an IfcTimeOrRatioSelect.
    /// It converts implicitly both ways with string.
    /// </summary>
    public struct IfcDuration : IfcSimpleValue, IfcTimeOrRatioSelect, IValueStruct
    {
		private string value;

		public IfcDuration(string value) { this.value = value; }

        public static implicit operator string(IfcDuration ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDuration(string netValue) => new IfcDuration(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
