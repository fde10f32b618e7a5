using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for an illuminance measure. It converts implicitly to and from double?, and
    /// ToString formats it through Convert.ToString.
    /// </summary>
    public struct IfcIlluminanceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcIlluminanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcIlluminanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcIlluminanceMeasure(Nullable<double> netValue) => new IfcIlluminanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
