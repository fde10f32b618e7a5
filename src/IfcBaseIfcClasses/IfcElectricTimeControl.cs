/*
 * Maps an electric time control's optional PredefinedType between the Attributes map and a
 * nullable enum.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcElectricTimeControl : IfcFlowController {
        public IfcElectricTimeControlTypeEnum? PredefinedType
        {
            get
            {
                object val = Attributes["PredefinedType"];
                // The string branch needs an exact, case-sensitive constant name; anything else
                // not already of the enum type returns null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcElectricTimeControlTypeEnum), val))
                    return (IfcElectricTimeControlTypeEnum)Enum.Parse(typeof(IfcElectricTimeControlTypeEnum), (string)val );
                if (val is IfcElectricTimeControlTypeEnum)
                    return (IfcElectricTimeControlTypeEnum)val;
                return null;
            }
            set { SetAttribute<IfcElectricTimeControlTypeEnum?>("PredefinedType", value); }
        }
    }
}
