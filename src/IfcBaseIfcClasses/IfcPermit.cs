using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>A permit control that allows the associated products, persons, processes and resources of an activity to be authorized.</para>
    /// </summary>
    public class IfcPermit : IfcControl
    {
        /// <summary>
        /// <para>Predefined types of the permit from which the type required may be set.</para>
        /// </summary>
        public IfcPermitTypeEnum? PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                // Only exact, case-sensitive enum names are parsed. Any other string reads as null
                // rather than throwing.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPermitTypeEnum), val))
                    return (IfcPermitTypeEnum)Enum.Parse(typeof(IfcPermitTypeEnum), (string)val);
                if (val is IfcPermitTypeEnum)
                    return (IfcPermitTypeEnum)val;
                // Null stands for an unset, empty or unrecognised permit type.
                return null;
            }
            set
            {
                this.SetAttribute<IfcPermitTypeEnum?>("PredefinedType", value);
            }
        }

        /// <summary>
        /// <para>The status of the permit.</para>
        /// </summary>
        public IfcLabel Status
        {
            get
            {
                // Status is free text held as a string. A stored value of any other type throws on
                // the cast.
                return (IfcLabel)(string)this.Attributes["Status"];
            }
            set
            {
                this.SetAttribute<string>("Status", (string)value);
            }
        }

        /// <summary>
        /// <para>Longer descriptive text for the permit.</para>
        /// </summary>
        public IfcText LongDescription
        {
            get
            {
                // The stored value must be a string or null, with the same cast rule as Status.
                return (IfcText)(string)this.Attributes["LongDescription"];
            }
            set
            {
                this.SetAttribute<string>("LongDescription", (string)value);
            }
        }
    }
}
