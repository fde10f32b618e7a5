using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps a kinematic viscosity measure around a nullable double. Implicit conversions run both
    /// ways with double?, and ToString formats the value through Convert.ToString.
    /// </summary>
    public struct IfcKinematicViscosityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcKinematicViscosityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcKinematicViscosityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcKinematicViscosityMeasure(Nullable<double> netValue) => new IfcKinematicViscosityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
