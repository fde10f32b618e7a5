/*
 * Stores a magnetic flux density as a nullable double; as a struct it copies by value, and its
 * default holds null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMagneticFluxDensityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMagneticFluxDensityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMagneticFluxDensityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Lets a double or null be assigned directly to this type.
        /// </summary>
        public static implicit operator IfcMagneticFluxDensityMeasure(double? netValue) => new IfcMagneticFluxDensityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
