using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for an electric capacitance measure. Implicit operators convert it to and
    /// from double?, and a default instance carries no value.
    /// </summary>
    public struct IfcElectricCapacitanceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricCapacitanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricCapacitanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricCapacitanceMeasure(Nullable<double> netValue) => new IfcElectricCapacitanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
