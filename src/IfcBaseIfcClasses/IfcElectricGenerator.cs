/*
 * Energy conversion device whose only added attribute, PredefinedType, is kept by name in the
 * inherited Attributes and read back as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcElectricGenerator : IfcEnergyConversionDevice
    {
        public Nullable<IfcElectricGeneratorTypeEnum> PredefinedType
        {
            get
            {
                // A non-empty string is parsed only if it exactly names a constant, and a stored
                // enum value is returned unchanged. Every other entry, missing ones included,
                // yields null rather than a default member.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcElectricGeneratorTypeEnum), val)))
                {
                    return new Nullable<IfcElectricGeneratorTypeEnum>(((IfcElectricGeneratorTypeEnum)(Enum.Parse(typeof(IfcElectricGeneratorTypeEnum), ((string)(val))))));
                }
                if ((val is IfcElectricGeneratorTypeEnum))
                {
                    return new Nullable<IfcElectricGeneratorTypeEnum>(((IfcElectricGeneratorTypeEnum)(val)));
                }
                return default(Nullable<IfcElectricGeneratorTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
