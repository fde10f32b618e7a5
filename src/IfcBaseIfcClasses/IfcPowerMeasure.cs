/*
 * Wraps a power value as an optional double that converts implicitly to and from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPowerMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcPowerMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcPowerMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Unset returns null rather than a boxed value.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcPowerMeasure(double? netValue) => new IfcPowerMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
