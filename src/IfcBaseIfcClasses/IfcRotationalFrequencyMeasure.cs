/*
 * Holds a rotational frequency as a nullable double; its default is null and conversions keep
 * values unchanged.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcRotationalFrequencyMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcRotationalFrequencyMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcRotationalFrequencyMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcRotationalFrequencyMeasure(double? netValue) => new IfcRotationalFrequencyMeasure(netValue);

        /// <summary>
        /// Formats with the current culture, so separators vary by locale.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
