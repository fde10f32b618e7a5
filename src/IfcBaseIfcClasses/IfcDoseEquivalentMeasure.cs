using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Dose equivalent measure held as a nullable double. It converts implicitly to and from
    /// double?, and GetRawValue returns the boxed value.
    /// </summary>
    public struct IfcDoseEquivalentMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcDoseEquivalentMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcDoseEquivalentMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDoseEquivalentMeasure(Nullable<double> netValue) => new IfcDoseEquivalentMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
