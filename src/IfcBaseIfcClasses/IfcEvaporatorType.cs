/*
 * Exposes an evaporator type's PredefinedType as a non-nullable enum, accepting an exact constant
 * name or an enum value.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEvaporatorType : IfcEnergyConversionDeviceType {
        public IfcEvaporatorTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEvaporatorTypeEnum), val))
                    return (IfcEvaporatorTypeEnum)Enum.Parse(typeof(IfcEvaporatorTypeEnum), (string)val );
                if (val is IfcEvaporatorTypeEnum)
                    return (IfcEvaporatorTypeEnum)val;
                // Any other stored value, null included, reads as DIRECTEXPANSION.
                return IfcEvaporatorTypeEnum.DIRECTEXPANSION; // default if missing or wrong type
            }
            set { SetAttribute<IfcEvaporatorTypeEnum>("PredefinedType", value); }
        }
    }
}
