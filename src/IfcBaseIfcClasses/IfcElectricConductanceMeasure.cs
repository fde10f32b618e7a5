using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps an electric conductance measure as a nullable double. Implicit conversions run both
    /// ways with double?, and GetRawValue returns the boxed value.
    /// </summary>
    public struct IfcElectricConductanceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricConductanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricConductanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricConductanceMeasure(Nullable<double> netValue) => new IfcElectricConductanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
