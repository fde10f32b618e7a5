/*
 * Gives an actuator type a non-nullable predefined type, read from and written to the
 * "PredefinedType" entry in Attributes.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcActuatorType : IfcDistributionControlElementType
    {
        public IfcActuatorTypeEnum PredefinedType
        {
            get
            {
                object obj = Attributes["PredefinedType"];
                // An empty, unset or unrecognised entry falls back to ELECTRICACTUATOR rather than
                // null. This differs from IfcActuator's nullable property.
                if (obj is string && !String.IsNullOrEmpty((string)obj) && Enum.IsDefined(typeof(IfcActuatorTypeEnum), obj))
                    return ((IfcActuatorTypeEnum)(Enum.Parse(typeof(IfcActuatorTypeEnum), (string)obj)));
                else if (obj is IfcActuatorTypeEnum)
                    return ((IfcActuatorTypeEnum)(obj));
                else
                    return IfcActuatorTypeEnum.ELECTRICACTUATOR;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }

    }
}
