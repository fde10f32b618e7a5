/*
 * Flow controller type whose PredefinedType is kept by name in the inherited Attributes and read
 * back as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricDistributionBoardType : IfcFlowControllerType
    {
        public IfcElectricDistributionBoardTypeEnum PredefinedType
        {
            get
            {
                // A non-empty exact constant name is parsed and a stored enum is returned.
                // Unrecognised strings, other types and missing entries all fall back to
                // CONSUMERUNIT.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricDistributionBoardTypeEnum), val)))
                {
                    return ((IfcElectricDistributionBoardTypeEnum)(Enum.Parse(typeof(IfcElectricDistributionBoardTypeEnum), ((string)(val)))));
                }
                if ((val is IfcElectricDistributionBoardTypeEnum))
                {
                    return ((IfcElectricDistributionBoardTypeEnum)(val));
                }
                return IfcElectricDistributionBoardTypeEnum.CONSUMERUNIT;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
