/*
 * Event process with two optional enum attributes, a free-text trigger label and an IfcEventTime
 * reference. The enums are parsed from exact constant names or passed through when already enums,
 * and read as null otherwise. LoadValues fills the time reference from an optional DataRow id
 * column after the base load, and each read calls EnsureLoaded and returns what ObjectStore.Get
 * gives for the held object.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcEvent : IfcProcess {
        public IfcEventTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEventTypeEnum), val))
                    return (IfcEventTypeEnum)Enum.Parse(typeof(IfcEventTypeEnum), (string)val );
                if (val is IfcEventTypeEnum)
                    return (IfcEventTypeEnum)val;
                return null;
            }
            set { SetAttribute<IfcEventTypeEnum?>("PredefinedType", value); }
        }
        public IfcEventTriggerTypeEnum? EventTriggerType
        {
            get
            {
                object val = Attributes["EventTriggerType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEventTriggerTypeEnum), val))
                    return (IfcEventTriggerTypeEnum)Enum.Parse(typeof(IfcEventTriggerTypeEnum), (string)val );
                if (val is IfcEventTriggerTypeEnum)
                    return (IfcEventTriggerTypeEnum)val;
                return null;
            }
            set { SetAttribute<IfcEventTriggerTypeEnum?>("EventTriggerType", value); }
        }
        /// <summary>
        /// Stored as a plain string with no link to EventTriggerType in this class.
        /// </summary>
        public IfcLabel UserDefinedEventTriggerType
        {
            get {  return (IfcLabel) (string)Attributes["UserDefinedEventTriggerType"]; }
            set { SetAttribute<string>("UserDefinedEventTriggerType", (string) value); }
        }
        /// <summary>
        /// Null until LoadValues finds an id or the setter runs.
        /// </summary>
        private IfcEventTime refEventOccurenceTime;
        public IfcEventTime EventOccurenceTime { 
            get { 
                EnsureLoaded(); 
                if (refEventOccurenceTime == null) 
                	return null; 
                return ObjectStore.Get<IfcEventTime>(refEventOccurenceTime);
             } 
            // The store call comes first, so the cached reference changes only after ObjectStore
            // accepts it without throwing.
            set { ObjectStore.SetInstanceAttribute<IfcEventTime>(this, "EventOccurenceTime", value);
                refEventOccurenceTime = value; }
        }

        protected override void LoadValues(DataRow row) {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? id;
            id = null;
            // An absent column or a DBNull cell leaves refEventOccurenceTime as it was.
            if (cols.Contains("EventOccurenceTime"))
                id = row.Field<long?>("EventOccurenceTime");
            if (id != null)
                this.refEventOccurenceTime = ObjectStore.Get<IfcEventTime>((long)id, false);
        }
    }
}
