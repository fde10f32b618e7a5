/*
 * Wraps a section modulus as a nullable double with implicit conversions both ways and no
 * validation.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSectionModulusMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSectionModulusMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSectionModulusMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// The boxed result unboxes as double, not as this struct.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcSectionModulusMeasure(double? netValue) => new IfcSectionModulusMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
