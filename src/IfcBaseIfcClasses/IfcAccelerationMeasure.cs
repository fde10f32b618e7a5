/*
 * Holds an acceleration measure as a nullable double. Implicit operators convert it to and from
 * double?, and GetRawValue returns the value boxed as object.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAccelerationMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAccelerationMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAccelerationMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAccelerationMeasure(Nullable<double> netValue) => new IfcAccelerationMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
