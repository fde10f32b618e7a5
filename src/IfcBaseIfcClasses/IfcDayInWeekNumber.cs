using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Day-in-week number stored as a nullable int. It converts implicitly to and from int?, and
    /// the value is not range-checked.
    /// </summary>
    public struct IfcDayInWeekNumber : IValueStruct
    {
		private Nullable<int> value;

		public IfcDayInWeekNumber(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcDayInWeekNumber ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDayInWeekNumber(Nullable<int> netValue) => new IfcDayInWeekNumber(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
