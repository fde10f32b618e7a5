/*
 * Wraps a nullable double as a linear stiffness measure that can stand wherever either of its two
 * interfaces is expected.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLinearStiffnessMeasure : IfcDerivedMeasureValue, IfcTranslationalStiffnessSelect
    {
        private double? value;

        public IfcLinearStiffnessMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLinearStiffnessMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Wraps the number unchanged; null input gives a null-valued measure.
        /// </summary>
        public static implicit operator IfcLinearStiffnessMeasure(double? netValue) => new IfcLinearStiffnessMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
