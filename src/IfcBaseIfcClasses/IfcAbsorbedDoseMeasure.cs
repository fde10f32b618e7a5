/*
 * Wraps a nullable double as an absorbed dose measure, with implicit conversions to and from
 * double?. GetRawValue boxes the stored value, and a default instance holds no value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAbsorbedDoseMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAbsorbedDoseMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAbsorbedDoseMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAbsorbedDoseMeasure(Nullable<double> netValue) => new IfcAbsorbedDoseMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
