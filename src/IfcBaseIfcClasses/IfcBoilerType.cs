/*
 * Exposes a boiler type's PredefinedType, read from Attributes whether it was stored as a member
 * name or as an enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcBoilerType : IfcEnergyConversionDeviceType 
    {
        public IfcBoilerTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBoilerTypeEnum), val))
                    return (IfcBoilerTypeEnum)Enum.Parse(typeof(IfcBoilerTypeEnum), (string)val);
                if (val is IfcBoilerTypeEnum)
                    return (IfcBoilerTypeEnum)val;
                // Missing or unrecognised values read as STEAM, so callers cannot tell them from
                // an explicit STEAM.
                return IfcBoilerTypeEnum.STEAM;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }
    }
}
