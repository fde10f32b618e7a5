/*
 * Subtraction feature whose only added attribute, PredefinedType, sits by name in the inherited
 * Attributes and is read as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcEarthworksCut : IfcFeatureElementSubtraction
    {
        public Nullable<IfcEarthworksCutTypeEnum> PredefinedType
        {
            get
            {
                // A non-empty string that exactly names a constant is parsed, and a stored enum
                // value passes through. All other entries, missing ones included, produce null
                // instead of a fallback member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcEarthworksCutTypeEnum), val)))
                {
                    return new Nullable<IfcEarthworksCutTypeEnum>(((IfcEarthworksCutTypeEnum)(Enum.Parse(typeof(IfcEarthworksCutTypeEnum), ((string)(val))))));
                }
                if ((val is IfcEarthworksCutTypeEnum))
                {
                    return new Nullable<IfcEarthworksCutTypeEnum>(((IfcEarthworksCutTypeEnum)(val)));
                }
                return default(Nullable<IfcEarthworksCutTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
