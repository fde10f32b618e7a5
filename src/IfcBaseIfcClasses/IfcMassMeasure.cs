/*
 * Wraps an optional double as a mass measure under IfcMeasureValue, converting implicitly to and
 * from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMassMeasure : IfcMeasureValue
    {
        private double? value;

        public IfcMassMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMassMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMassMeasure(double? netValue) => new IfcMassMeasure(netValue);

        /// <summary>
        /// Prints null as empty text.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
