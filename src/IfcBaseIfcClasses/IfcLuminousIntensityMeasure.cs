/*
 * Wraps a nullable double as a luminous intensity measure, implementing IfcMeasureValue directly
 * with implicit conversions to and from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLuminousIntensityMeasure : IfcMeasureValue
    {
        private double? value;

        public IfcLuminousIntensityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcLuminousIntensityMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Unset values come back as a null object.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcLuminousIntensityMeasure(double? netValue) => new IfcLuminousIntensityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
