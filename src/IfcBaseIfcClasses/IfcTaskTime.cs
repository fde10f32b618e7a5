/*
 * Scheduling time record for a task. It holds a duration type; scheduled, early, late and actual
 * start and finish times; free and total float; remaining time; a critical flag; a status time;
 * and a completion ratio. Every date-time and duration is kept as a raw string and cast to its
 * wrapper on read, so no parsing or validation of that text happens here. DurationType uses the
 * same name-or-enum read as the other enum attributes and returns null when neither form matches.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTaskTime : IfcSchedulingTime
    {
        public IfcTaskDurationEnum? DurationType
        {
            get
            {
                var attr = Attributes["DurationType"];
                var text = attr as string;
                // Names are matched case-sensitively and by name only, so a numeric string falls
                // through to the boxed-enum check.
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTaskDurationEnum), text))
                    return (IfcTaskDurationEnum)Enum.Parse(typeof(IfcTaskDurationEnum), text);
                if (attr is IfcTaskDurationEnum)
                    return (IfcTaskDurationEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTaskDurationEnum?>("DurationType", value); }
        }

        public IfcDuration ScheduleDuration
        {
            // The value is stored and read as a string, and the (string) cast throws
            // InvalidCastException if the attribute holds any other type.
            get { return (IfcDuration)(string)Attributes["ScheduleDuration"]; }
            set { this.SetAttribute<string>("ScheduleDuration", (string)value); }
        }

        public IfcDateTime ScheduleStart
        {
            // Each start and finish is set on its own; setting one neither changes nor compares
            // against the other.
            get { return (IfcDateTime)(string)Attributes["ScheduleStart"]; }
            set { this.SetAttribute<string>("ScheduleStart", (string)value); }
        }

        public IfcDateTime ScheduleFinish
        {
            get { return (IfcDateTime)(string)Attributes["ScheduleFinish"]; }
            set { this.SetAttribute<string>("ScheduleFinish", (string)value); }
        }

        public IfcDateTime EarlyStart
        {
            get { return (IfcDateTime)(string)Attributes["EarlyStart"]; }
            set { this.SetAttribute<string>("EarlyStart", (string)value); }
        }

        public IfcDateTime EarlyFinish
        {
            get { return (IfcDateTime)(string)Attributes["EarlyFinish"]; }
            set { this.SetAttribute<string>("EarlyFinish", (string)value); }
        }

        public IfcDateTime LateStart
        {
            get { return (IfcDateTime)(string)Attributes["LateStart"]; }
            set { this.SetAttribute<string>("LateStart", (string)value); }
        }

        public IfcDateTime LateFinish
        {
            get { return (IfcDateTime)(string)Attributes["LateFinish"]; }
            set { this.SetAttribute<string>("LateFinish", (string)value); }
        }

        public IfcDuration FreeFloat
        {
            // FreeFloat and TotalFloat are separate string attributes, and neither is derived from
            // the schedule dates in this class.
            get { return (IfcDuration)(string)Attributes["FreeFloat"]; }
            set { this.SetAttribute<string>("FreeFloat", (string)value); }
        }

        public IfcDuration TotalFloat
        {
            get { return (IfcDuration)(string)Attributes["TotalFloat"]; }
            set { this.SetAttribute<string>("TotalFloat", (string)value); }
        }

        public IfcBoolean IsCritical
        {
            // The value is unboxed to bool?, so only a boxed bool or null reads without an
            // InvalidCastException.
            get { return (IfcBoolean)(bool?)Attributes["IsCritical"]; }
            set { this.SetAttribute<bool?>("IsCritical", (bool?)value); }
        }

        public IfcDateTime StatusTime
        {
            get { return (IfcDateTime)(string)Attributes["StatusTime"]; }
            set { this.SetAttribute<string>("StatusTime", (string)value); }
        }

        public IfcDuration ActualDuration
        {
            get { return (IfcDuration)(string)Attributes["ActualDuration"]; }
            set { this.SetAttribute<string>("ActualDuration", (string)value); }
        }

        public IfcDateTime ActualStart
        {
            get { return (IfcDateTime)(string)Attributes["ActualStart"]; }
            set { this.SetAttribute<string>("ActualStart", (string)value); }
        }

        public IfcDateTime ActualFinish
        {
            get { return (IfcDateTime)(string)Attributes["ActualFinish"]; }
            set { this.SetAttribute<string>("ActualFinish", (string)value); }
        }

        public IfcDuration RemainingTime
        {
            get { return (IfcDuration)(string)Attributes["RemainingTime"]; }
            set { this.SetAttribute<string>("RemainingTime", (string)value); }
        }

        public IfcPositiveRatioMeasure Completion
        {
            // The value is held as a double? with no range check here, and the cast to
            // IfcPositiveRatioMeasure is the only step between the stored number and the caller.
            get { return (IfcPositiveRatioMeasure)(double?)Attributes["Completion"]; }
            set { this.SetAttribute<double?>("Completion", (double?)value); }
        }
    }
}
