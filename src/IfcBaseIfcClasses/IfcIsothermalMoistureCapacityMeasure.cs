using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Isothermal moisture capacity measure held as a nullable double. Implicit operators convert
    /// it to and from double?, and GetRawValue returns the stored value boxed as object.
    /// </summary>
    public struct IfcIsothermalMoistureCapacityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcIsothermalMoistureCapacityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcIsothermalMoistureCapacityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcIsothermalMoistureCapacityMeasure(Nullable<double> netValue) => new IfcIsothermalMoistureCapacityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
