/*
 * Gives an element assembly type a PredefinedType that never reads as null, parsing exact string
 * names or passing enum values through.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElementAssemblyType : IfcElementType {
        public IfcElementAssemblyTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElementAssemblyTypeEnum), val))
                    return (IfcElementAssemblyTypeEnum)Enum.Parse(typeof(IfcElementAssemblyTypeEnum), (string)val );
                if (val is IfcElementAssemblyTypeEnum)
                    return (IfcElementAssemblyTypeEnum)val;
                // Anything unreadable, including null and empty strings, reads as ABUTMENT.
                return IfcElementAssemblyTypeEnum.ABUTMENT; // default if missing or wrong type
            }
            set { SetAttribute<IfcElementAssemblyTypeEnum>("PredefinedType", value); }
        }
    }
}
