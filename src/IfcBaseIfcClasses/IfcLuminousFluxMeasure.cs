/*
 * Wraps a nullable double as a luminous flux measure that converts implicitly both ways, so it
 * reads and writes like a double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLuminousFluxMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcLuminousFluxMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLuminousFluxMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Boxes the stored double, yielding null when unset.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcLuminousFluxMeasure(double? netValue) => new IfcLuminousFluxMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
