/*
 * Flow storage device type whose PredefinedType is read from and written to the inherited
 * Attributes under that name, as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricFlowStorageDeviceType : IfcFlowStorageDeviceType
    {
        public IfcElectricFlowStorageDeviceTypeEnum PredefinedType
        {
            get
            {
                // Exact constant names and stored enum values are honoured. Every other entry,
                // missing ones included, becomes BATTERY, which callers cannot tell apart from a
                // stored BATTERY.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricFlowStorageDeviceTypeEnum), val)))
                {
                    return ((IfcElectricFlowStorageDeviceTypeEnum)(Enum.Parse(typeof(IfcElectricFlowStorageDeviceTypeEnum), ((string)(val)))));
                }
                if ((val is IfcElectricFlowStorageDeviceTypeEnum))
                {
                    return ((IfcElectricFlowStorageDeviceTypeEnum)(val));
                }
                return IfcElectricFlowStorageDeviceTypeEnum.BATTERY;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
