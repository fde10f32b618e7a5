/*
 * Exposes a beam type's PredefinedType, read from Attributes whether it was stored as a member
 * name or as an enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBeamType : IfcBuiltElementType 
    {
        public IfcBeamTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBeamTypeEnum), val))
                    return (IfcBeamTypeEnum)Enum.Parse(typeof(IfcBeamTypeEnum), (string)val);
                if (val is IfcBeamTypeEnum)
                    return (IfcBeamTypeEnum)val;
                // Missing or unrecognised values read as BEAM, so callers cannot tell them from an
                // explicit BEAM.
                return IfcBeamTypeEnum.BEAM;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
