/*
 * Exposes the PredefinedType attribute as an enum, accepting either a stored constant name or an
 * enum value and falling back to AIRCOOLED.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcCondenserType : IfcEnergyConversionDeviceType
    {
    public IfcCondenserTypeEnum PredefinedType
    {
        get
        {
            var value = Attributes["PredefinedType"];

            // Name matching is exact: "AIRCOOLED" parses, while "aircooled" or a numeric string
            // like "1" fails IsDefined and drops through to the checks below.
            if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcCondenserTypeEnum), value))
                return (IfcCondenserTypeEnum) Enum.Parse(typeof(IfcCondenserTypeEnum), (string)value);

            if(value is IfcCondenserTypeEnum)
                return (IfcCondenserTypeEnum)value;
                
            return IfcCondenserTypeEnum.AIRCOOLED;
        }
        set { this.SetAttribute("PredefinedType", value); }
    }
    }
}
