/*
 * Wraps a shear modulus as a nullable double that converts implicitly to and from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcShearModulusMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcShearModulusMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcShearModulusMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Returns null when no value is stored.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcShearModulusMeasure(double? netValue) => new IfcShearModulusMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
