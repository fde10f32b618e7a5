/*
 * Area measure stored as a nullable double. Implicit conversions run both ways with double?, and a
 * default instance holds no value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAreaMeasure : IfcMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAreaMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAreaMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAreaMeasure(Nullable<double> netValue) => new IfcAreaMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
