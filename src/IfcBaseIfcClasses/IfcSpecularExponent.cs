/*
 * Stores a specular exponent as a nullable double; it implements IfcSpecularHighlightSelect, so it
 * can fill that choice.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSpecularExponent : IfcSpecularHighlightSelect
    {
        private double? value;

        public IfcSpecularExponent(double? value) => this.value = value;

        public static implicit operator double? (IfcSpecularExponent ifcValue) => ifcValue.value;

        /// <summary>
        /// Returns the boxed double, or null when unset.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcSpecularExponent(double? netValue) => new IfcSpecularExponent(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
