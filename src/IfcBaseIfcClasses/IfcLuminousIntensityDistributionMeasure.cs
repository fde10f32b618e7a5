/*
 * Holds an optional double for luminous intensity distribution; values pass through the
 * constructor and both implicit conversions without change.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLuminousIntensityDistributionMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcLuminousIntensityDistributionMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLuminousIntensityDistributionMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLuminousIntensityDistributionMeasure(double? netValue) => new IfcLuminousIntensityDistributionMeasure(netValue);

        /// <summary>
        /// Culture-sensitive: 0.25 prints as "0,25" under a comma-decimal culture, and an unset
        /// value prints as empty text.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
