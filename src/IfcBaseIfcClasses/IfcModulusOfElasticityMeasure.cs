/*
 * Wraps an optional double as a modulus of elasticity measure; all four members read or write that
 * single field.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcModulusOfElasticityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcModulusOfElasticityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcModulusOfElasticityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcModulusOfElasticityMeasure(double? netValue) => new IfcModulusOfElasticityMeasure(netValue);

        /// <summary>
        /// Very large values use exponent form, for example 1E+20.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
