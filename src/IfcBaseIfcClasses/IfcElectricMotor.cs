/*
 * Exposes an electric motor's optional PredefinedType, converting a stored constant name to the
 * enum and passing an enum value through unchanged.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElectricMotor : IfcEnergyConversionDevice {
        public IfcElectricMotorTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElectricMotorTypeEnum), val))
                    return (IfcElectricMotorTypeEnum)Enum.Parse(typeof(IfcElectricMotorTypeEnum), (string)val );
                if (val is IfcElectricMotorTypeEnum)
                    return (IfcElectricMotorTypeEnum)val;
                // A missing, empty, unknown or differently typed value reads as null, not as a
                // default constant.
                return null;
            }
            set { SetAttribute<IfcElectricMotorTypeEnum?>("PredefinedType", value); }
        }
    }
}
