/*
 * Exposes an optional PredefinedType for a bridge part, stored in Attributes either as a member
 * name string or as an IfcBridgePartTypeEnum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBridgePart : IfcFacilityPart 
    {
        public IfcBridgePartTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBridgePartTypeEnum), val))
                    return (IfcBridgePartTypeEnum)Enum.Parse(typeof(IfcBridgePartTypeEnum), (string)val);
                if (val is IfcBridgePartTypeEnum)
                    return (IfcBridgePartTypeEnum)val;
                // A missing, empty or unrecognised value reads as null rather than as a default
                // member.
                return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
