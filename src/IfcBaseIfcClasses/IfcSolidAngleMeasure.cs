/*
 * Stores a solid angle as a nullable double under IfcMeasureValue with two-way implicit
 * conversions.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSolidAngleMeasure : IfcMeasureValue
    {
        private double? value;

        public IfcSolidAngleMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSolidAngleMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Any double, including a negative one, is stored as given.
        /// </summary>
        public static implicit operator IfcSolidAngleMeasure(double? netValue) => new IfcSolidAngleMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
