/*
 * Stores an optional double for linear velocity, with no range or unit check on what is assigned.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLinearVelocityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcLinearVelocityMeasure(double? value) => this.value = value;

        /// <summary>
        /// Returns the stored number as is, so null passes straight through.
        /// </summary>
        public static implicit operator double? (IfcLinearVelocityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLinearVelocityMeasure(double? netValue) => new IfcLinearVelocityMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
