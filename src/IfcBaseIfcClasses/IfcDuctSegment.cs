/*
 * Flow segment whose single added attribute, PredefinedType, lives by name in the inherited
 * Attributes and is read as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctSegment : IfcFlowSegment
    {
        public Nullable<IfcDuctSegmentTypeEnum> PredefinedType
        {
            get
            {
                // Accepts a non-empty string that exactly names a constant, or an enum value
                // already stored. Missing or unrecognised entries give null, so an unset value
                // stays visible to callers.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctSegmentTypeEnum), val)))
                {
                    return new Nullable<IfcDuctSegmentTypeEnum>(((IfcDuctSegmentTypeEnum)(Enum.Parse(typeof(IfcDuctSegmentTypeEnum), ((string)(val))))));
                }
                if ((val is IfcDuctSegmentTypeEnum))
                {
                    return new Nullable<IfcDuctSegmentTypeEnum>(((IfcDuctSegmentTypeEnum)(val)));
                }
                return default(Nullable<IfcDuctSegmentTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
