/*
 * Exposes an engine's optional PredefinedType as a nullable enum backed by the Attributes map.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcEngine : IfcEnergyConversionDevice {
        public IfcEngineTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                // Only an exact constant name or an enum value is accepted; everything else yields
                // null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcEngineTypeEnum), val))
                    return (IfcEngineTypeEnum)Enum.Parse(typeof(IfcEngineTypeEnum), (string)val );
                if (val is IfcEngineTypeEnum)
                    return (IfcEngineTypeEnum)val;
                return null;
            }
            set { SetAttribute<IfcEngineTypeEnum?>("PredefinedType", value); }
        }
    }
}
