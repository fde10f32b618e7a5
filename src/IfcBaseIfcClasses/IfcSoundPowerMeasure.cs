/*
 * Wraps a sound power as an optional double with implicit conversions in both directions.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSoundPowerMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSoundPowerMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSoundPowerMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Boxes the double, or gives null when unset.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcSoundPowerMeasure(double? netValue) => new IfcSoundPowerMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
