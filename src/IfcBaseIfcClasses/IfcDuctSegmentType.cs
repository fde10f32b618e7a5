/*
 * Flow segment type whose PredefinedType is read from and written to the inherited Attributes
 * under that name, as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctSegmentType : IfcFlowSegmentType
    {
        public IfcDuctSegmentTypeEnum PredefinedType
        {
            get
            {
                // An exact constant name is parsed and a stored enum is returned. Everything else,
                // including a missing entry, falls back to FLEXIBLESEGMENT.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctSegmentTypeEnum), val)))
                {
                    return ((IfcDuctSegmentTypeEnum)(Enum.Parse(typeof(IfcDuctSegmentTypeEnum), ((string)(val)))));
                }
                if ((val is IfcDuctSegmentTypeEnum))
                {
                    return ((IfcDuctSegmentTypeEnum)(val));
                }
                return IfcDuctSegmentTypeEnum.FLEXIBLESEGMENT;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
