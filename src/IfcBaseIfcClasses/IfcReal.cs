/*
 * Wraps a plain real number as a nullable double under IfcSimpleValue, converting implicitly both
 * ways.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcReal : IfcSimpleValue
    {
        private double? value;

        public IfcReal(double? value) => this.value = value;

        public static implicit operator double? (IfcReal ifcValue) => ifcValue.value;

        /// <summary>
        /// Null comes back as null.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcReal(double? netValue) => new IfcReal(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
