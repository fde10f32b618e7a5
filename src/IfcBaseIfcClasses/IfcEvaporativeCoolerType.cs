/*
 * Provides an evaporative cooler type's PredefinedType, parsing a stored constant name or passing
 * a stored enum value through.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType {
        public IfcEvaporativeCoolerTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEvaporativeCoolerTypeEnum), val))
                    return (IfcEvaporativeCoolerTypeEnum)Enum.Parse(typeof(IfcEvaporativeCoolerTypeEnum), (string)val );
                if (val is IfcEvaporativeCoolerTypeEnum)
                    return (IfcEvaporativeCoolerTypeEnum)val;
                // Null, empty, unmatched or mistyped values read as DIRECTEVAPORATIVEAIRWASHER, so
                // callers cannot tell this default from an explicit value.
                return IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEAIRWASHER; // default if missing or wrong type
            }
            set { SetAttribute<IfcEvaporativeCoolerTypeEnum>("PredefinedType", value); }
        }
    }
}
