/*
 * Wraps a nullable double as a linear moment measure; a default instance holds null until a value
 * is assigned.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLinearMomentMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcLinearMomentMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLinearMomentMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// A null value boxes to a null reference, not to a boxed empty Nullable.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcLinearMomentMeasure(double? netValue) => new IfcLinearMomentMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
