/*
 * Holds a parameter value as an optional double and implements three interfaces, so the same
 * struct fits each of those roles.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcParameterValue : IfcCurveMeasureSelect, IfcMeasureValue, IfcTrimmingSelect
    {
        private double? value;

        public IfcParameterValue(double? value) => this.value = value;

        public static implicit operator double? (IfcParameterValue ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Lets a double be passed where a parameter value is expected.
        /// </summary>
        public static implicit operator IfcParameterValue(double? netValue) => new IfcParameterValue(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
