/*
 * Flow terminal type whose PredefinedType is stored under that name in the inherited Attributes
 * and read as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricApplianceType : IfcFlowTerminalType
    {
        public IfcElectricApplianceTypeEnum PredefinedType
        {
            get
            {
                // Exact constant names and stored enum values are returned as they are. Anything
                // else, including a missing entry, reads as DISHWASHER, so that member doubles as
                // an unset value.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricApplianceTypeEnum), val)))
                {
                    return ((IfcElectricApplianceTypeEnum)(Enum.Parse(typeof(IfcElectricApplianceTypeEnum), ((string)(val)))));
                }
                if ((val is IfcElectricApplianceTypeEnum))
                {
                    return ((IfcElectricApplianceTypeEnum)(val));
                }
                return IfcElectricApplianceTypeEnum.DISHWASHER;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
