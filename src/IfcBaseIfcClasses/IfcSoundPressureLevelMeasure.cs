/*
 * Stores a sound pressure level as a nullable double with two-way conversions; the default
 * instance holds null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSoundPressureLevelMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        /// <summary>
        /// Accepts null as well as any double.
        /// </summary>
        public IfcSoundPressureLevelMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSoundPressureLevelMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcSoundPressureLevelMeasure(double? netValue) => new IfcSoundPressureLevelMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
