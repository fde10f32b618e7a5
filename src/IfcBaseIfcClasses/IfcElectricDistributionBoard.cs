/*
 * Flow controller whose single added attribute, PredefinedType, lives by name in the inherited
 * Attributes and is exposed as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricDistributionBoard : IfcFlowController
    {
        public Nullable<IfcElectricDistributionBoardTypeEnum> PredefinedType
        {
            get
            {
                // A string is parsed only when it is non-empty and exactly matches a constant
                // name; a stored enum value is returned unchanged. Every other entry, missing ones
                // included, yields null rather than a default.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricDistributionBoardTypeEnum), val)))
                {
                    return new Nullable<IfcElectricDistributionBoardTypeEnum>(((IfcElectricDistributionBoardTypeEnum)(Enum.Parse(typeof(IfcElectricDistributionBoardTypeEnum), ((string)(val))))));
                }
                if ((val is IfcElectricDistributionBoardTypeEnum))
                {
                    return new Nullable<IfcElectricDistributionBoardTypeEnum>(((IfcElectricDistributionBoardTypeEnum)(val)));
                }
                return default(Nullable<IfcElectricDistributionBoardTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
