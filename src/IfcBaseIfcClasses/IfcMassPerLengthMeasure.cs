/*
 * Holds mass per length as a nullable double; assigning a double or null converts implicitly into
 * this struct.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMassPerLengthMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMassPerLengthMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMassPerLengthMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Returned as object, so callers cast back to double to use the number.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcMassPerLengthMeasure(double? netValue) => new IfcMassPerLengthMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
