/*
 * Holds a month number as a nullable int; the constructor stores any int, so 0 or 13 is kept as
 * given.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcMonthInYearNumber : IValueStruct
    {
        private int? value;

        public IfcMonthInYearNumber(int? value) => this.value = value;

        public static implicit operator int? (IfcMonthInYearNumber ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcMonthInYearNumber(int? netValue) => new IfcMonthInYearNumber(netValue);

        /// <summary>
        /// Null prints as empty text.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
