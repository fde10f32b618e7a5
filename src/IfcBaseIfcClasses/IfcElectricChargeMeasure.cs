using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric charge measure stored as a nullable double. It converts implicitly to and from
    /// double?, and ToString formats it through Convert.ToString.
    /// </summary>
    public struct IfcElectricChargeMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricChargeMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricChargeMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricChargeMeasure(Nullable<double> netValue) => new IfcElectricChargeMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
