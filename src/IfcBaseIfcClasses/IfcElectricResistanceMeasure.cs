using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for an electric resistance measure. Implicit conversions go to and from
    /// double?, and a default instance holds no value.
    /// </summary>
    public struct IfcElectricResistanceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricResistanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricResistanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricResistanceMeasure(Nullable<double> netValue) => new IfcElectricResistanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
