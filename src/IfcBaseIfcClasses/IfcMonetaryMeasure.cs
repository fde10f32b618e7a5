/*
 * Stores a monetary amount as a nullable double with implicit conversions both ways; no currency
 * is held alongside it.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMonetaryMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMonetaryMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMonetaryMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Null assigns as an unset amount.
        /// </summary>
        public static implicit operator IfcMonetaryMeasure(double? netValue) => new IfcMonetaryMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
