/*
 * Stores a plane angle as a nullable double with no unit conversion, so whatever number is
 * assigned is kept.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPlaneAngleMeasure : IfcBendingParameterSelect, IfcMeasureValue
    {
        private double? value;

        public IfcPlaneAngleMeasure(double? value) => this.value = value;

        /// <summary>
        /// Gives back the raw stored number.
        /// </summary>
        public static implicit operator double? (IfcPlaneAngleMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcPlaneAngleMeasure(double? netValue) => new IfcPlaneAngleMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
