/*
 * Exposes an evaporator's optional PredefinedType as a nullable enum read from Attributes.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEvaporator : IfcEnergyConversionDevice {
        public IfcEvaporatorTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEvaporatorTypeEnum), val))
                    return (IfcEvaporatorTypeEnum)Enum.Parse(typeof(IfcEvaporatorTypeEnum), (string)val );
                if (val is IfcEvaporatorTypeEnum)
                    return (IfcEvaporatorTypeEnum)val;
                // Reached for a missing, empty, unmatched or non-enum value; no default constant
                // is substituted.
                return null;
            }
            set { SetAttribute<IfcEvaporatorTypeEnum?>("PredefinedType", value); }
        }
    }
}
