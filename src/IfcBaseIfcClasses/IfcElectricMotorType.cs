/*
 * Reads and writes an electric motor type's PredefinedType; the getter accepts an exact enum name
 * or an enum value and never returns null.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElectricMotorType : IfcEnergyConversionDeviceType {
        public IfcElectricMotorTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElectricMotorTypeEnum), val))
                    return (IfcElectricMotorTypeEnum)Enum.Parse(typeof(IfcElectricMotorTypeEnum), (string)val );
                if (val is IfcElectricMotorTypeEnum)
                    return (IfcElectricMotorTypeEnum)val;
                // An empty string, null or an unmatched name all read as DC, so DC cannot be told
                // apart from an unset value.
                return IfcElectricMotorTypeEnum.DC; // default if missing or wrong type
            }
            set { SetAttribute<IfcElectricMotorTypeEnum>("PredefinedType", value); }
        }
    }
}
