/*
 * Wraps a molecular weight as a nullable double that converts implicitly to and from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMolecularWeightMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMolecularWeightMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMolecularWeightMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Boxing makes the result an object; unset gives null.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcMolecularWeightMeasure(double? netValue) => new IfcMolecularWeightMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
