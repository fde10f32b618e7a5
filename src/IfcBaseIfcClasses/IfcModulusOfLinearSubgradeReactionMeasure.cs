/*
 * Wraps a nullable double as a linear subgrade reaction modulus and implements two interfaces, so
 * one value can fill either role.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcModulusOfLinearSubgradeReactionMeasure : IfcDerivedMeasureValue, IfcModulusOfTranslationalSubgradeReactionSelect
    {
        private double? value;

        public IfcModulusOfLinearSubgradeReactionMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcModulusOfLinearSubgradeReactionMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        /// <summary>
        /// Builds a new struct around the given number; null gives an unset value.
        /// </summary>
        public static implicit operator IfcModulusOfLinearSubgradeReactionMeasure(double? netValue) => new IfcModulusOfLinearSubgradeReactionMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
