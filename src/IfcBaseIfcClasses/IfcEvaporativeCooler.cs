/*
 * Maps an evaporative cooler's optional PredefinedType between Attributes and a nullable enum.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEvaporativeCooler : IfcEnergyConversionDevice {
        public IfcEvaporativeCoolerTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                // The string must be non-empty and match a constant name exactly, case included;
                // other strings and other types fall through to null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEvaporativeCoolerTypeEnum), val))
                    return (IfcEvaporativeCoolerTypeEnum)Enum.Parse(typeof(IfcEvaporativeCoolerTypeEnum), (string)val );
                if (val is IfcEvaporativeCoolerTypeEnum)
                    return (IfcEvaporativeCoolerTypeEnum)val;
                return null;
            }
            set { SetAttribute<IfcEvaporativeCoolerTypeEnum?>("PredefinedType", value); }
        }
    }
}
