using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps a string that can serve as either an IfcMeasureValue or an IfcSizeSelect. Implicit
    /// conversions run both ways with string.
    /// </summary>
    public struct IfcDescriptiveMeasure : IfcMeasureValue, IfcSizeSelect, IValueStruct
    {
		private string value;

		public IfcDescriptiveMeasure(string value) { this.value = value; }

        public static implicit operator string(IfcDescriptiveMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDescriptiveMeasure(string netValue) => new IfcDescriptiveMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
