/*
 * Context-dependent measure held as a nullable double, usable as an IfcMeasureValue. It converts
 * implicitly both ways with double?, and GetRawValue returns the boxed value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcContextDependentMeasure : IfcMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcContextDependentMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcContextDependentMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcContextDependentMeasure(Nullable<double> netValue) => new IfcContextDependentMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
