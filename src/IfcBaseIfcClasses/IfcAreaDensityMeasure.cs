/*
 * Nullable double for an area density measure. It converts implicitly to and from double?,
 * GetRawValue returns it boxed, and ToString formats it through Convert.ToString.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAreaDensityMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAreaDensityMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAreaDensityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAreaDensityMeasure(Nullable<double> netValue) => new IfcAreaDensityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
