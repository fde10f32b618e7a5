using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Inductance measure held as a nullable double. Implicit conversions go both ways with
    /// double?, and GetRawValue exposes the stored value boxed.
    /// </summary>
    public struct IfcInductanceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcInductanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcInductanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcInductanceMeasure(Nullable<double> netValue) => new IfcInductanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
