/*
 * Flow fitting type whose PredefinedType is kept by name in the inherited Attributes and read back
 * as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctFittingType : IfcFlowFittingType
    {
        public IfcDuctFittingTypeEnum PredefinedType
        {
            get
            {
                // Exact constant names and stored enum values come back as they are. Every other
                // entry, missing ones included, becomes BEND, so BEND also stands for an unset
                // value.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctFittingTypeEnum), val)))
                {
                    return ((IfcDuctFittingTypeEnum)(Enum.Parse(typeof(IfcDuctFittingTypeEnum), ((string)(val)))));
                }
                if ((val is IfcDuctFittingTypeEnum))
                {
                    return ((IfcDuctFittingTypeEnum)(val));
                }
                return IfcDuctFittingTypeEnum.BEND;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
