/*
 * Wraps a pH value as a nullable double with implicit conversions in both directions.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPHMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcPHMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcPHMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Returns a boxed double, or null when unset.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcPHMeasure(double? netValue) => new IfcPHMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
