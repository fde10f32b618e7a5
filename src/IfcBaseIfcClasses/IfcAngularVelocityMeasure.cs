/*
 * Wraps an angular velocity measure around a nullable double. Implicit conversions go both ways
 * with double?, and GetRawValue exposes the stored value boxed as object.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAngularVelocityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAngularVelocityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAngularVelocityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAngularVelocityMeasure(Nullable<double> netValue) => new IfcAngularVelocityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
