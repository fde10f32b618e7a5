/*
 * Earthworks element whose single added attribute, PredefinedType, is held by name in the
 * inherited Attributes and exposed as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcEarthworksFill : IfcEarthworksElement
    {
        public Nullable<IfcEarthworksFillTypeEnum> PredefinedType
        {
            get
            {
                // Exact constant names are parsed and stored enum values are returned unchanged. A
                // missing entry, an empty string or any unmatched name yields null rather than a
                // default member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcEarthworksFillTypeEnum), val)))
                {
                    return new Nullable<IfcEarthworksFillTypeEnum>(((IfcEarthworksFillTypeEnum)(Enum.Parse(typeof(IfcEarthworksFillTypeEnum), ((string)(val))))));
                }
                if ((val is IfcEarthworksFillTypeEnum))
                {
                    return new Nullable<IfcEarthworksFillTypeEnum>(((IfcEarthworksFillTypeEnum)(val)));
                }
                return default(Nullable<IfcEarthworksFillTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
