/*
 * Adds two optional enum attributes to an element assembly, AssemblyPlace and PredefinedType, each
 * read from Attributes by the same parse-or-pass-through rule and written through SetAttribute as
 * a nullable enum.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElementAssembly : IfcElement {
        public IfcAssemblyPlaceEnum? AssemblyPlace
        {
            get
            {
                object val = Attributes["AssemblyPlace"];
                // A string must exactly match an IfcAssemblyPlaceEnum constant name; unmatched,
                // empty or otherwise typed values give null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcAssemblyPlaceEnum), val))
                    return (IfcAssemblyPlaceEnum)Enum.Parse(typeof(IfcAssemblyPlaceEnum), (string)val );
                if (val is IfcAssemblyPlaceEnum)
                    return (IfcAssemblyPlaceEnum)val;
                return null;
            }
            set { SetAttribute<IfcAssemblyPlaceEnum?>("AssemblyPlace", value); }
        }
        public IfcElementAssemblyTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElementAssemblyTypeEnum), val))
                    return (IfcElementAssemblyTypeEnum)Enum.Parse(typeof(IfcElementAssemblyTypeEnum), (string)val );
                if (val is IfcElementAssemblyTypeEnum)
                    return (IfcElementAssemblyTypeEnum)val;
                // Null here means unset or unreadable; unlike IfcElementAssemblyType there is no
                // default constant.
                return null;
            }
            set { SetAttribute<IfcElementAssemblyTypeEnum?>("PredefinedType", value); }
        }
    }
}
