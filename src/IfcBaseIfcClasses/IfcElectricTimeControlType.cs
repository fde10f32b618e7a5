/*
 * Gives an electric time control type a non-nullable PredefinedType backed by the Attributes map,
 * parsing string names and passing enum values through.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElectricTimeControlType : IfcFlowControllerType {
        public IfcElectricTimeControlTypeEnum PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElectricTimeControlTypeEnum), val))
                    return (IfcElectricTimeControlTypeEnum)Enum.Parse(typeof(IfcElectricTimeControlTypeEnum), (string)val );
                if (val is IfcElectricTimeControlTypeEnum)
                    return (IfcElectricTimeControlTypeEnum)val;
                // Null, empty, unknown or mistyped values all read as RELAY, so the getter cannot
                // distinguish an unset attribute from an explicit RELAY.
                return IfcElectricTimeControlTypeEnum.RELAY; // default if missing or wrong type
            }
            set { SetAttribute<IfcElectricTimeControlTypeEnum>("PredefinedType", value); }
        }
    }
}
