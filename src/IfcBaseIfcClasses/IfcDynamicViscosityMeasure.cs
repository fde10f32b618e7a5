using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps a dynamic viscosity measure around a nullable double. Implicit conversions go both
    /// ways with double?, and GetRawValue exposes the stored value boxed.
    /// </summary>
    public struct IfcDynamicViscosityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcDynamicViscosityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcDynamicViscosityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDynamicViscosityMeasure(Nullable<double> netValue) => new IfcDynamicViscosityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
