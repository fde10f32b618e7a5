/*
 * Stores a rotational stiffness as a nullable double and also implements its select interface, so
 * it can fill that choice.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcRotationalStiffnessMeasure : IfcDerivedMeasureValue, IfcRotationalStiffnessSelect
    {
        private double? value;

        public IfcRotationalStiffnessMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcRotationalStiffnessMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Null input gives an unset stiffness.
        /// </summary>
        public static implicit operator IfcRotationalStiffnessMeasure(double? netValue) => new IfcRotationalStiffnessMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
