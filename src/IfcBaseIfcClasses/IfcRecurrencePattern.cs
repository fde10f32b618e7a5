/*
 * Models a recurrence pattern. RecurrenceType and three integers, Position, Interval and
 * Occurrences, sit in the inherited attribute map. The day, weekday, month and time-period lists
 * are aggregates cached in private fields. LoadValues fills those fields from a data row by
 * looking up each aggregate id in ObjectStore. Each aggregate property calls EnsureLoaded, returns
 * null when its field is unset, and otherwise returns ObjectStore.Get of the cached object.
 * Setters register the new aggregate with ObjectStore before caching it.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRecurrencePattern : Instance
    {
        /// <summary>
        /// These four cached aggregates are assigned only by LoadValues or by their property
        /// setters. A null field means nothing was loaded or set.
        /// </summary>
        private Aggregate<IfcDayInMonthNumber> aggDayComponent;
        private Aggregate<IfcDayInWeekNumber> aggWeekdayComponent;
        private Aggregate<IfcMonthInYearNumber> aggMonthComponent;
        private Aggregate<IfcTimePeriod> aggTimePeriods;

        public IfcRecurrenceTypeEnum RecurrenceType {
            get
            {
              // A stored string must exactly match a constant name, case-sensitively, to be
              // parsed. A value already held as the enum is handled by the next check.
              if (Attributes["RecurrenceType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["RecurrenceType"]) &&
                 Enum.IsDefined(typeof(IfcRecurrenceTypeEnum), Attributes["RecurrenceType"])
              ) return (IfcRecurrenceTypeEnum)Enum.Parse(typeof(IfcRecurrenceTypeEnum), (string)Attributes["RecurrenceType"]);

              if (Attributes["RecurrenceType"] is IfcRecurrenceTypeEnum)
                    return (IfcRecurrenceTypeEnum)Attributes["RecurrenceType"];

                // Missing, empty, misspelled or otherwise typed values all read as BY_DAY_COUNT,
                // so this getter never reports an unset recurrence type.
                return IfcRecurrenceTypeEnum.BY_DAY_COUNT;
            }
            set
            {
                this.SetAttribute<IfcRecurrenceTypeEnum>("RecurrenceType", value);
            }
        }
        public IfcInteger Position {
            get
            {
                // Unboxing to int? accepts only a boxed int or null. A boxed long or double stored
                // under Position throws InvalidCastException, and so does one stored under
                // Interval or Occurrences.
                return (IfcInteger)(int?)Attributes["Position"];
            }
            set
            {
                this.SetAttribute<int?>("Position", (int?)value);
            }
        }
        public IfcInteger Interval {
            get
            {
                return (IfcInteger)(int?)Attributes["Interval"];
            }
            set
            {
                this.SetAttribute<int?>("Interval", (int?)value);
            }
        }
        public IfcInteger Occurrences {
            get
            {
                return (IfcInteger)(int?)Attributes["Occurrences"];
            }
            set
            {
                this.SetAttribute<int?>("Occurrences", (int?)value);
            }
        }

        public Aggregate<IfcDayInMonthNumber> DayComponent
        {
            get
            {
              // EnsureLoaded runs before the field is inspected. A null field returns null without
              // calling ObjectStore.
              EnsureLoaded();
              if(this.aggDayComponent == null) return null;
              return ObjectStore.Get<Aggregate<IfcDayInMonthNumber>>(this.aggDayComponent);
            }
            set
            {
                // ObjectStore is updated before the field, so an exception from
                // SetAggregateAttribute leaves the earlier cached aggregate in place.
                ObjectStore.SetAggregateAttribute<IfcDayInMonthNumber>(this, "DayComponent", value);
                this.aggDayComponent = value;
            }
        }
        public Aggregate<IfcDayInWeekNumber> WeekdayComponent
        {
            get
            {
              EnsureLoaded();
              if(this.aggWeekdayComponent == null) return null;
              return ObjectStore.Get<Aggregate<IfcDayInWeekNumber>>(this.aggWeekdayComponent);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcDayInWeekNumber>(this, "WeekdayComponent", value);
                this.aggWeekdayComponent = value;
            }
        }
        public Aggregate<IfcMonthInYearNumber> MonthComponent
        {
            get
            {
              EnsureLoaded();
              if(this.aggMonthComponent == null) return null;
              return ObjectStore.Get<Aggregate<IfcMonthInYearNumber>>(this.aggMonthComponent);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcMonthInYearNumber>(this, "MonthComponent", value);
                this.aggMonthComponent = value;
            }
        }
        public Aggregate<IfcTimePeriod> TimePeriods
        {
            get
            {
              EnsureLoaded();
              if(this.aggTimePeriods == null) return null;
              return ObjectStore.Get<Aggregate<IfcTimePeriod>>(this.aggTimePeriods);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcTimePeriod>(this, "TimePeriods", value);
                this.aggTimePeriods = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // Each column is optional. An absent column or a null cell leaves the matching field
            // as it was, so a row with only MonthComponent set changes only aggMonthComponent.
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? DayComponent = null;
            // Field<long?> maps DBNull to null but throws InvalidCastException when the column
            // holds a type other than long.
            if (attrs.Contains("DayComponent")) DayComponent = row.Field<long?>("DayComponent");
            if (DayComponent.HasValue) this.aggDayComponent = ObjectStore.Get<Aggregate<IfcDayInMonthNumber>>((long)DayComponent, false);
            long? WeekdayComponent = null;
            if (attrs.Contains("WeekdayComponent")) WeekdayComponent = row.Field<long?>("WeekdayComponent");
            if (WeekdayComponent.HasValue) this.aggWeekdayComponent = ObjectStore.Get<Aggregate<IfcDayInWeekNumber>>((long)WeekdayComponent, false);
            long? MonthComponent = null;
            if (attrs.Contains("MonthComponent")) MonthComponent = row.Field<long?>("MonthComponent");
            if (MonthComponent.HasValue) this.aggMonthComponent = ObjectStore.Get<Aggregate<IfcMonthInYearNumber>>((long)MonthComponent, false);
            long? TimePeriods = null;
            if (attrs.Contains("TimePeriods")) TimePeriods = row.Field<long?>("TimePeriods");
            // For example, a TimePeriods cell of 305 caches
            // ObjectStore.Get<Aggregate<IfcTimePeriod>>(305, false).
            if (TimePeriods.HasValue) this.aggTimePeriods = ObjectStore.Get<Aggregate<IfcTimePeriod>>((long)TimePeriods, false);
         }
    }
}
