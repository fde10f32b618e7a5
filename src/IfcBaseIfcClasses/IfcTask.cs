/*
 * Task process carrying status, work method, milestone flag, priority and predefined type as plain
 * attributes, plus one reference to a task time. TaskTime is cached as an Unknown that holds just
 * an id. LoadValues builds it from the TaskTime column after the base class load, and the setter
 * builds it from the id that SetInstanceAttribute returns. Either way, the getter resolves the
 * object through ObjectStore.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTask : IfcProcess
    {
        public IfcLabel Status
        {
            get { return (IfcLabel)(string)Attributes["Status"]; }
            set { this.SetAttribute<string>("Status", (string)value); }
        }

        public IfcLabel WorkMethod
        {
            get { return (IfcLabel)(string)Attributes["WorkMethod"]; }
            set { this.SetAttribute<string>("WorkMethod", (string)value); }
        }

        public IfcBoolean IsMilestone
        {
            get { return (IfcBoolean)(bool?)Attributes["IsMilestone"]; }
            set { this.SetAttribute<bool?>("IsMilestone", (bool?)value); }
        }

        public IfcInteger Priority
        {
            get { return (IfcInteger)(int?)Attributes["Priority"]; }
            // The value is unboxed to int?, so the stored attribute must be a boxed int or null; a
            // boxed long throws InvalidCastException.
            set { this.SetAttribute<int?>("Priority", (int?)value); }
        }

        public IfcTaskTypeEnum? PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTaskTypeEnum), text))
                    return (IfcTaskTypeEnum)Enum.Parse(typeof(IfcTaskTypeEnum), text);
                if (attr is IfcTaskTypeEnum)
                    return (IfcTaskTypeEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTaskTypeEnum?>("PredefinedType", value); }
        }


        private Unknown refTaskTime;
        public IfcTaskTime TaskTime
        {
            get
            {
                this.EnsureLoaded();
                if (refTaskTime == null)
                    return null;
                else
                    return ObjectStore.Get<IfcTaskTime>(refTaskTime);
            }
            set
            {
                Int64 instID = ObjectStore.SetInstanceAttribute(this, "TaskTime", value);
                // Only the returned id is cached, not the value object itself, so later reads
                // return whatever ObjectStore.Get yields for that id.
                this.refTaskTime = new Unknown(instID);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            var id = (cols.Contains("TaskTime")) ? row.Field<Int64?>("TaskTime") : null;
            if (id != null)
                this.refTaskTime = new Unknown((long)id);
        }
    }
}
