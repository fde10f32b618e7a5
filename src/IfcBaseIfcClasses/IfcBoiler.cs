/*
 * Exposes an optional PredefinedType for a boiler, stored in Attributes either as a member name
 * string or as an IfcBoilerTypeEnum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBoiler : IfcEnergyConversionDevice 
    {
        public IfcBoilerTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBoilerTypeEnum), val))
                    return (IfcBoilerTypeEnum)Enum.Parse(typeof(IfcBoilerTypeEnum), (string)val);
                if (val is IfcBoilerTypeEnum)
                    return (IfcBoilerTypeEnum)val;
                // Unlike IfcBoilerType, a missing or unrecognised value reads as null.
                return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
