/*
 * Exposes an electric generator type's PredefinedType as an enum, read from the shared Attributes
 * map, where the value may be held either as the enum itself or as its exact name.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElectricGeneratorType : IfcEnergyConversionDeviceType {
        public IfcElectricGeneratorTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                // Enum.IsDefined compares names case-sensitively, so a name in the wrong case
                // fails here and falls through to CHP.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElectricGeneratorTypeEnum), val))
                    return (IfcElectricGeneratorTypeEnum)Enum.Parse(typeof(IfcElectricGeneratorTypeEnum), (string)val );
                if (val is IfcElectricGeneratorTypeEnum)
                    return (IfcElectricGeneratorTypeEnum)val;
                return IfcElectricGeneratorTypeEnum.CHP; // default if missing or wrong type
            }
            set { SetAttribute<IfcElectricGeneratorTypeEnum>("PredefinedType", value); }
        }
    }
}
