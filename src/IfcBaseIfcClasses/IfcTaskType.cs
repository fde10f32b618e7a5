/*
 * Task type with a predefined type and a work method label. PredefinedType reads either a stored
 * enum name or a boxed enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTaskType : IfcTypeProcess
    {
        public IfcTaskTypeEnum PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                // A lower-case name such as "notdefined" fails this case-sensitive check. Being a
                // string rather than an enum, it also fails the next check.
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTaskTypeEnum), text))
                    return (IfcTaskTypeEnum)Enum.Parse(typeof(IfcTaskTypeEnum), text);
                if (attr is IfcTaskTypeEnum)
                    return (IfcTaskTypeEnum)attr;
                // Null, empty or unrecognised values read as NOTDEFINED.
                return IfcTaskTypeEnum.NOTDEFINED;
            }
            set { this.SetAttribute<IfcTaskTypeEnum>("PredefinedType", value); }
        }

        public IfcLabel WorkMethod
        {
            get { return (IfcLabel)(string)Attributes["WorkMethod"]; }
            set { this.SetAttribute<string>("WorkMethod", (string)value); }
        }
    }
}
