/*
 * Flow treatment device whose single added attribute, PredefinedType, is kept by name in the
 * inherited Attributes and surfaced as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricFlowTreatmentDevice : IfcFlowTreatmentDevice
    {
        public Nullable<IfcElectricFlowTreatmentDeviceTypeEnum> PredefinedType
        {
            get
            {
                // Only a non-empty string matching a constant name exactly is parsed, and an entry
                // already holding the enum is returned directly. Missing, empty or unmatched
                // entries, including names differing only in case, produce null.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricFlowTreatmentDeviceTypeEnum), val)))
                {
                    return new Nullable<IfcElectricFlowTreatmentDeviceTypeEnum>(((IfcElectricFlowTreatmentDeviceTypeEnum)(Enum.Parse(typeof(IfcElectricFlowTreatmentDeviceTypeEnum), ((string)(val))))));
                }
                if ((val is IfcElectricFlowTreatmentDeviceTypeEnum))
                {
                    return new Nullable<IfcElectricFlowTreatmentDeviceTypeEnum>(((IfcElectricFlowTreatmentDeviceTypeEnum)(val)));
                }
                return default(Nullable<IfcElectricFlowTreatmentDeviceTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
