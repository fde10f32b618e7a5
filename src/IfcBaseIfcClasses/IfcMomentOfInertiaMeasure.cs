/*
 * Holds a moment of inertia as an optional double with two-way implicit conversions and no
 * validation.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMomentOfInertiaMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcMomentOfInertiaMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcMomentOfInertiaMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMomentOfInertiaMeasure(double? netValue) => new IfcMomentOfInertiaMeasure(netValue);

        /// <summary>
        /// 0.5 prints as "0.5" under a culture that uses a point as decimal separator.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
