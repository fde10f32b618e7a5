/*
 * Flow fitting whose only added attribute, PredefinedType, is kept by name in the inherited
 * Attributes and exposed as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctFitting : IfcFlowFitting
    {
        public Nullable<IfcDuctFittingTypeEnum> PredefinedType
        {
            get
            {
                // An exact constant name is parsed and a stored enum value is returned directly.
                // Any other entry, including a missing one or a lower-case name, yields null
                // rather than a default member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctFittingTypeEnum), val)))
                {
                    return new Nullable<IfcDuctFittingTypeEnum>(((IfcDuctFittingTypeEnum)(Enum.Parse(typeof(IfcDuctFittingTypeEnum), ((string)(val))))));
                }
                if ((val is IfcDuctFittingTypeEnum))
                {
                    return new Nullable<IfcDuctFittingTypeEnum>(((IfcDuctFittingTypeEnum)(val)));
                }
                return default(Nullable<IfcDuctFittingTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
