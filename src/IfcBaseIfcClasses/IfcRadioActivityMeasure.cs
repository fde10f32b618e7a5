/*
 * Wraps a radioactivity measure as a nullable double with two-way implicit conversions and no
 * range check.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcRadioActivityMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcRadioActivityMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcRadioActivityMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcRadioActivityMeasure(double? netValue) => new IfcRadioActivityMeasure(netValue);

        /// <summary>
        /// 3.7E+10 prints as "37000000000".
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
