/*
 * Flow terminal whose only added attribute, PredefinedType, is kept by name in the inherited
 * Attributes and read back as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricAppliance : IfcFlowTerminal
    {
        public Nullable<IfcElectricApplianceTypeEnum> PredefinedType
        {
            get
            {
                // Parses a non-empty string only when it exactly names a constant, and returns a
                // stored enum value directly. Any other entry, including a missing one, gives
                // null, so an unset value is distinguishable from every member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricApplianceTypeEnum), val)))
                {
                    return new Nullable<IfcElectricApplianceTypeEnum>(((IfcElectricApplianceTypeEnum)(Enum.Parse(typeof(IfcElectricApplianceTypeEnum), ((string)(val))))));
                }
                if ((val is IfcElectricApplianceTypeEnum))
                {
                    return new Nullable<IfcElectricApplianceTypeEnum>(((IfcElectricApplianceTypeEnum)(val)));
                }
                return default(Nullable<IfcElectricApplianceTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
