/*
 * Flow treatment device whose one added attribute, PredefinedType, is kept in the inherited
 * Attributes and surfaced as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctSilencer : IfcFlowTreatmentDevice
    {
        public Nullable<IfcDuctSilencerTypeEnum> PredefinedType
        {
            get
            {
                // A matching constant name or a stored enum value yields that member. A missing
                // entry, an empty string or a name differing only in case returns null.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctSilencerTypeEnum), val)))
                {
                    return new Nullable<IfcDuctSilencerTypeEnum>(((IfcDuctSilencerTypeEnum)(Enum.Parse(typeof(IfcDuctSilencerTypeEnum), ((string)(val))))));
                }
                if ((val is IfcDuctSilencerTypeEnum))
                {
                    return new Nullable<IfcDuctSilencerTypeEnum>(((IfcDuctSilencerTypeEnum)(val)));
                }
                return default(Nullable<IfcDuctSilencerTypeEnum>);
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
