/*
 * Flow treatment device type whose PredefinedType is stored by name in the inherited Attributes
 * and read back as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricFlowTreatmentDeviceType : IfcFlowTreatmentDeviceType
    {
        public IfcElectricFlowTreatmentDeviceTypeEnum PredefinedType
        {
            get
            {
                // A non-empty exact constant name or a stored enum value gives that member. Any
                // other entry, including a missing one, reads as ELECTRONICFILTER, so that member
                // also stands for an unset value.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricFlowTreatmentDeviceTypeEnum), val)))
                {
                    return ((IfcElectricFlowTreatmentDeviceTypeEnum)(Enum.Parse(typeof(IfcElectricFlowTreatmentDeviceTypeEnum), ((string)(val)))));
                }
                if ((val is IfcElectricFlowTreatmentDeviceTypeEnum))
                {
                    return ((IfcElectricFlowTreatmentDeviceTypeEnum)(val));
                }
                return IfcElectricFlowTreatmentDeviceTypeEnum.ELECTRONICFILTER;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
