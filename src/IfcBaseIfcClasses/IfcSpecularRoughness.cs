/*
 * Holds a specular roughness as a nullable double under IfcSpecularHighlightSelect, with implicit
 * conversions both ways and no range check.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSpecularRoughness : IfcSpecularHighlightSelect
    {
        private double? value;

        public IfcSpecularRoughness(double? value) => this.value = value;

        /// <summary>
        /// Yields the stored double? unchanged.
        /// </summary>
        public static implicit operator double? (IfcSpecularRoughness ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcSpecularRoughness(double? netValue) => new IfcSpecularRoughness(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
