/*
 * Exposes an optional PredefinedType for a bridge, stored in Attributes either as a member name
 * string or as an IfcBridgeTypeEnum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBridge : IfcFacility 
    {
        public IfcBridgeTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBridgeTypeEnum), val))
                    return (IfcBridgeTypeEnum)Enum.Parse(typeof(IfcBridgeTypeEnum), (string)val);
                if (val is IfcBridgeTypeEnum)
                    return (IfcBridgeTypeEnum)val;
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
