// Stand-in for the X# runtime's DATE type (XSharp.__Date): a calendar date without time; NullDate is empty.
using System;
using System.Globalization;

namespace XSharp
{
    public readonly struct __Date : IComparable<__Date>, IComparable, IEquatable<__Date>
    {
        // Days since 0001-01-01 plus one; 0 is the null date.
        private readonly int _days;

        /// <summary>The empty date.</summary>
        public static __Date NullDate() => default;

        public __Date(DateTime value)
        {
            _days = value == DateTime.MinValue ? 0 : (int)(value.Date.Ticks / TimeSpan.TicksPerDay) + 1;
        }

        public __Date(int year, int month, int day) : this(new DateTime(year, month, day))
        {
        }

        public bool IsEmpty => _days == 0;
        public int Year => IsEmpty ? 0 : ToDateTime().Year;
        public int Month => IsEmpty ? 0 : ToDateTime().Month;
        public int Day => IsEmpty ? 0 : ToDateTime().Day;
        public DayOfWeek DayOfWeek => ToDateTime().DayOfWeek;

        public DateTime ToDateTime() => _days == 0 ? DateTime.MinValue : new DateTime((long)(_days - 1) * TimeSpan.TicksPerDay);
        public __Date AddDays(int days) => IsEmpty ? this : new __Date(ToDateTime().AddDays(days));

        public static implicit operator DateTime(__Date d) => d.ToDateTime();
        public static implicit operator __Date(DateTime d) => new __Date(d);

        public static bool operator ==(__Date a, __Date b) => a._days == b._days;
        public static bool operator !=(__Date a, __Date b) => a._days != b._days;
        public static bool operator <(__Date a, __Date b) => a._days < b._days;
        public static bool operator >(__Date a, __Date b) => a._days > b._days;
        public static bool operator <=(__Date a, __Date b) => a._days <= b._days;
        public static bool operator >=(__Date a, __Date b) => a._days >= b._days;
        public static __Date operator +(__Date a, int days) => a.AddDays(days);
        public static __Date operator -(__Date a, int days) => a.AddDays(-days);
        public static int operator -(__Date a, __Date b) => a._days - b._days;

        public int CompareTo(__Date other) => _days.CompareTo(other._days);
        public int CompareTo(object obj) => obj is __Date d ? CompareTo(d) : 1;
        public bool Equals(__Date other) => _days == other._days;
        public override bool Equals(object obj) => obj is __Date d && d._days == _days;
        public override int GetHashCode() => _days;
        public override string ToString() => IsEmpty ? "  .  .    " : ToDateTime().ToString(RuntimeState.DateFormatNet, CultureInfo.InvariantCulture);
    }
}
