using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps a heat flux density measure around a nullable double. Implicit conversions run both
    /// ways with double?, and GetRawValue returns it boxed.
    /// </summary>
    public struct IfcHeatFluxDensityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcHeatFluxDensityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcHeatFluxDensityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcHeatFluxDensityMeasure(Nullable<double> netValue) => new IfcHeatFluxDensityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
