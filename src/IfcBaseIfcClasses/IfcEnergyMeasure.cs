using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Energy measure stored as a nullable double. It converts implicitly to and from double?, and
    /// GetRawValue exposes the stored value.
    /// </summary>
    public struct IfcEnergyMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcEnergyMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcEnergyMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcEnergyMeasure(Nullable<double> netValue) => new IfcEnergyMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
