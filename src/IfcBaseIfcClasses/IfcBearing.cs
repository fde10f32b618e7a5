/*
 * Exposes an optional PredefinedType for a bearing, stored in Attributes either as a member name
 * string or as an IfcBearingTypeEnum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBearing : IfcBuiltElement 
    {
        public IfcBearingTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBearingTypeEnum), val))
                    return (IfcBearingTypeEnum)Enum.Parse(typeof(IfcBearingTypeEnum), (string)val);
                if (val is IfcBearingTypeEnum)
                    return (IfcBearingTypeEnum)val;
                // Unlike IfcBearingType, a missing or unrecognised value reads as null.
                return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
