/*
 * Gives an actuator a nullable predefined type. It is stored under "PredefinedType" in Attributes,
 * either as a member name or as an enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcActuator : IfcDistributionControlElement
    {
        public System.Nullable<IfcActuatorTypeEnum> PredefinedType
        {
            get
            {
                object obj = Attributes["PredefinedType"];
                // Any other stored value, including an empty string or an unknown name, reads as
                // null.
                if (obj is string && !String.IsNullOrEmpty((string)obj) && Enum.IsDefined(typeof(IfcActuatorTypeEnum), obj))
                    return ((IfcActuatorTypeEnum)(Enum.Parse(typeof(IfcActuatorTypeEnum), (string)obj)));
                else if (obj is IfcActuatorTypeEnum)
                    return ((IfcActuatorTypeEnum)(obj));
                else
                    return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }

    }
}
