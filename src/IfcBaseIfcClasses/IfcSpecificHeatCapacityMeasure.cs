/*
 * Holds a specific heat capacity as an optional double with implicit conversions and no range
 * check.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSpecificHeatCapacityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSpecificHeatCapacityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSpecificHeatCapacityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcSpecificHeatCapacityMeasure(double? netValue) => new IfcSpecificHeatCapacityMeasure(netValue);

        /// <summary>
        /// 1005.5 may print as "1005,5" under a comma-decimal culture.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
