/*
 * Stores a ratio as an optional double and implements three interfaces, so one ratio can serve in
 * any of those selections.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcRatioMeasure : IfcMeasureValue, IfcSizeSelect, IfcTimeOrRatioSelect
    {
        private double? value;

        /// <summary>
        /// Any double is kept, including values above 1.
        /// </summary>
        public IfcRatioMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcRatioMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcRatioMeasure(double? netValue) => new IfcRatioMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
