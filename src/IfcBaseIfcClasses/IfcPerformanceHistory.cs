using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>Collects the reported performance of an object for utilization in a building lifecycle phase.</para>
    /// </summary>
    public class IfcPerformanceHistory : IfcControl
    {
        /// <summary>
        /// <para>A textual description of the lifecycle phase to which the performance history applies.</para>
        /// </summary>
        public IfcLabel LifeCyclePhase
        {
            get
            {
                // The value must be a string or null. A null becomes the IfcLabel form of null.
                return (IfcLabel)(string)this.Attributes["LifeCyclePhase"];
            }
            set
            {
                this.SetAttribute<string>("LifeCyclePhase", (string)value);
            }
        }

        /// <summary>
        /// <para>Identifies the predefined types of a performance history.</para>
        /// </summary>
        public IfcPerformanceHistoryTypeEnum? PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                // Only exact, case-sensitive enum names are parsed. Numeric text and unknown names
                // read as null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPerformanceHistoryTypeEnum), val))
                    return (IfcPerformanceHistoryTypeEnum)Enum.Parse(typeof(IfcPerformanceHistoryTypeEnum), (string)val);
                if (val is IfcPerformanceHistoryTypeEnum)
                    return (IfcPerformanceHistoryTypeEnum)val;
                // Null is returned for unset, empty or unrecognised values alike.
                return null;
            }
            set
            {
                this.SetAttribute<IfcPerformanceHistoryTypeEnum?>("PredefinedType", value);
            }
        }
    }
}
