/*
 * Wraps a subgrade reaction modulus as an optional double, usable both as a derived measure and
 * through its select interface.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcModulusOfSubgradeReactionMeasure : IfcDerivedMeasureValue, IfcModulusOfSubgradeReactionSelect
    {
        private double? value;

        public IfcModulusOfSubgradeReactionMeasure(double? value) => this.value = value;

        /// <summary>
        /// Hands back the stored double? unchanged, null included.
        /// </summary>
        public static implicit operator double? (IfcModulusOfSubgradeReactionMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcModulusOfSubgradeReactionMeasure(double? netValue) => new IfcModulusOfSubgradeReactionMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
