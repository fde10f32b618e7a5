/*
 * Nullable double for an amount-of-substance measure, usable as an IfcMeasureValue. It converts
 * implicitly both ways with double?, and a default instance carries no value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcAmountOfSubstanceMeasure : IfcMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcAmountOfSubstanceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcAmountOfSubstanceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcAmountOfSubstanceMeasure(Nullable<double> netValue) => new IfcAmountOfSubstanceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
