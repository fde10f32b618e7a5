/*
 * Flow storage device whose only added attribute, PredefinedType, is held by name in the inherited
 * Attributes and exposed as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricFlowStorageDevice : IfcFlowStorageDevice
    {
        public Nullable<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType
        {
            get
            {
                // Parses only a non-empty string that exactly names a constant, and passes a
                // stored enum value through. Anything else, such as a lower-case name or a missing
                // entry, returns null instead of a fallback member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricFlowStorageDeviceTypeEnum), val)))
                {
                    return new Nullable<IfcElectricFlowStorageDeviceTypeEnum>(((IfcElectricFlowStorageDeviceTypeEnum)(Enum.Parse(typeof(IfcElectricFlowStorageDeviceTypeEnum), ((string)(val))))));
                }
                if ((val is IfcElectricFlowStorageDeviceTypeEnum))
                {
                    return new Nullable<IfcElectricFlowStorageDeviceTypeEnum>(((IfcElectricFlowStorageDeviceTypeEnum)(val)));
                }
                return default(Nullable<IfcElectricFlowStorageDeviceTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
