/*
 * Wraps an optional double for magnetic flux, exposing it through implicit conversion, through
 * GetRawValue as an object, and through ToString as text.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMagneticFluxMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMagneticFluxMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMagneticFluxMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMagneticFluxMeasure(double? netValue) => new IfcMagneticFluxMeasure(netValue);

        /// <summary>
        /// A stored 2 prints as "2", without trailing decimals.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
