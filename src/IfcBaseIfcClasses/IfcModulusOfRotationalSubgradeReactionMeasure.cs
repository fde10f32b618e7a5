/*
 * Holds a rotational subgrade reaction modulus as a nullable double; it also implements the
 * matching select interface so it fits that choice too.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcModulusOfRotationalSubgradeReactionMeasure : IfcDerivedMeasureValue, IfcModulusOfRotationalSubgradeReactionSelect
    {
        private double? value;

        public IfcModulusOfRotationalSubgradeReactionMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcModulusOfRotationalSubgradeReactionMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Null comes back as a null reference.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcModulusOfRotationalSubgradeReactionMeasure(double? netValue) => new IfcModulusOfRotationalSubgradeReactionMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
