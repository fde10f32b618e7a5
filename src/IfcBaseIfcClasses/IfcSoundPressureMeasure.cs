/*
 * Wraps a sound pressure as a nullable double that reads and writes like a double? through
 * implicit conversions.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSoundPressureMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSoundPressureMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSoundPressureMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Lets a double be assigned straight to this type.
        /// </summary>
        public static implicit operator IfcSoundPressureMeasure(double? netValue) => new IfcSoundPressureMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
