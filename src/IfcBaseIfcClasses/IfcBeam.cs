/*
 * Exposes an optional PredefinedType for a beam, stored in Attributes either as a member name
 * string or as an IfcBeamTypeEnum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBeam : IfcBuiltElement 
    {
        public IfcBeamTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBeamTypeEnum), val))
                    return (IfcBeamTypeEnum)Enum.Parse(typeof(IfcBeamTypeEnum), (string)val);
                if (val is IfcBeamTypeEnum)
                    return (IfcBeamTypeEnum)val;
                // Unlike IfcBeamType, a missing or unrecognised value reads as null.
                return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
