using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Day-in-month number stored as a nullable int. Implicit operators convert it to and from
    /// int?; no range check is applied to the value.
    /// </summary>
    public struct IfcDayInMonthNumber : IValueStruct
    {
		private Nullable<int> value;

		public IfcDayInMonthNumber(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcDayInMonthNumber ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDayInMonthNumber(Nullable<int> netValue) => new IfcDayInMonthNumber(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
