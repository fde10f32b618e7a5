using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for a frequency measure. It converts implicitly both ways with double?, and
    /// a default instance carries no value.
    /// </summary>
    public struct IfcFrequencyMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcFrequencyMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcFrequencyMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcFrequencyMeasure(Nullable<double> netValue) => new IfcFrequencyMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
