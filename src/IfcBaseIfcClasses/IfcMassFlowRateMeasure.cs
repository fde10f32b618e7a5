/*
 * Wraps a mass flow rate as a nullable double with implicit conversions, so it reads and writes as
 * a double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMassFlowRateMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        /// <summary>
        /// Null is accepted and stored as is.
        /// </summary>
        public IfcMassFlowRateMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMassFlowRateMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMassFlowRateMeasure(double? netValue) => new IfcMassFlowRateMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
