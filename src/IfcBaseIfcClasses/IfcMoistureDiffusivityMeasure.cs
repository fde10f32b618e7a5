/*
 * Stores moisture diffusivity as a nullable double; the default struct holds null, and no member
 * changes the value after construction.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMoistureDiffusivityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMoistureDiffusivityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMoistureDiffusivityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMoistureDiffusivityMeasure(double? netValue) => new IfcMoistureDiffusivityMeasure(netValue);

        /// <summary>
        /// Formats with the current culture.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
