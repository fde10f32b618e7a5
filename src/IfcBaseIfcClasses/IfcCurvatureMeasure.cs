using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for a curvature measure. Implicit conversions go to and from double?, and
    /// ToString formats the value through Convert.ToString.
    /// </summary>
    public struct IfcCurvatureMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcCurvatureMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcCurvatureMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcCurvatureMeasure(Nullable<double> netValue) => new IfcCurvatureMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
