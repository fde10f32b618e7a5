/*
 * Exposes an engine type's PredefinedType as a non-nullable enum, parsed from an exact name or
 * taken from a stored enum value.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEngineType : IfcEnergyConversionDeviceType {
        public IfcEngineTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEngineTypeEnum), val))
                    return (IfcEngineTypeEnum)Enum.Parse(typeof(IfcEngineTypeEnum), (string)val );
                if (val is IfcEngineTypeEnum)
                    return (IfcEngineTypeEnum)val;
                // Unset or unreadable values read as EXTERNALCOMBUSTION, indistinguishable from an
                // explicit setting.
                return IfcEngineTypeEnum.EXTERNALCOMBUSTION; // default if missing or wrong type
            }
            set { SetAttribute<IfcEngineTypeEnum>("PredefinedType", value); }
        }
    }
}
