/*
 * Holds a nullable double as a mass density measure; no sign or range check is made, so negative
 * values are kept.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMassDensityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMassDensityMeasure(double? value) => this.value = value;

        /// <summary>
        /// Reading back yields exactly the stored double? value.
        /// </summary>
        public static implicit operator double? (IfcMassDensityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMassDensityMeasure(double? netValue) => new IfcMassDensityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
