/*
 * Holds a sound power level as a nullable double; the number is stored as given, with no scale
 * conversion.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSoundPowerLevelMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSoundPowerLevelMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSoundPowerLevelMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcSoundPowerLevelMeasure(double? netValue) => new IfcSoundPowerLevelMeasure(netValue);

        /// <summary>
        /// Uses current-culture formatting.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
