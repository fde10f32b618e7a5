/*
 * Exposes a bearing type's PredefinedType, read from Attributes whether it was stored as a member
 * name or as an enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBearingType : IfcBuiltElementType 
    {
        public IfcBearingTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBearingTypeEnum), val))
                    return (IfcBearingTypeEnum)Enum.Parse(typeof(IfcBearingTypeEnum), (string)val);
                if (val is IfcBearingTypeEnum)
                    return (IfcBearingTypeEnum)val;
                // Missing or unrecognised values read as CYLINDRICAL, so callers cannot tell them
                // from an explicit CYLINDRICAL.
                return IfcBearingTypeEnum.CYLINDRICAL;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
