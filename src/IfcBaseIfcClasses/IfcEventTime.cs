/*
 * Scheduling time holding four dates, each kept in Attributes as a string and converted to
 * IfcDateTime on read.
 */
namespace Ifc.Base.IfcClasses {
    public class IfcEventTime : IfcSchedulingTime {
        public IfcDateTime ActualDate
        {
            // The attribute is cast to string first, so a non-string value throws, while null is
            // passed on to the IfcDateTime conversion.
            get {  return (IfcDateTime) (string)Attributes["ActualDate"]; }
            set { SetAttribute<string>("ActualDate", (string) value); }
        }
        public IfcDateTime EarlyDate
        {
            get {  return (IfcDateTime) (string)Attributes["EarlyDate"]; }
            set { SetAttribute<string>("EarlyDate", (string) value); }
        }
        public IfcDateTime LateDate
        {
            get {  return (IfcDateTime) (string)Attributes["LateDate"]; }
            set { SetAttribute<string>("LateDate", (string) value); }
        }
        public IfcDateTime ScheduleDate
        {
            get {  return (IfcDateTime) (string)Attributes["ScheduleDate"]; }
            set { SetAttribute<string>("ScheduleDate", (string) value); }
        }
    }
}
