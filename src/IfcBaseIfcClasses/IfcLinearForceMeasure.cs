/*
 * Holds an optional double as a linear force measure and converts implicitly to and from double?,
 * so plain numbers assign directly.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLinearForceMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcLinearForceMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLinearForceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLinearForceMeasure(double? netValue) => new IfcLinearForceMeasure(netValue);

        /// <summary>
        /// Uses the current culture, so 1.5 can print as "1,5".
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
