/*
 * Wraps rotational mass as an optional double with implicit conversions to and from double?.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcRotationalMassMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcRotationalMassMeasure(double? value) => this.value = value;

        /// <summary>
        /// Casting to double? yields the stored value; casting further to double throws if it is
        /// null.
        /// </summary>
        public static implicit operator double? (IfcRotationalMassMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcRotationalMassMeasure(double? netValue) => new IfcRotationalMassMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
