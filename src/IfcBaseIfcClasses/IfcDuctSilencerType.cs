/*
 * Flow treatment device type whose PredefinedType is stored by name in the inherited Attributes
 * and read as a non-nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    
    
    public class IfcDuctSilencerType : IfcFlowTreatmentDeviceType
    {
        public IfcDuctSilencerTypeEnum PredefinedType
        {
            get
            {
                // Only exact constant names and stored enum values are honoured. Any other entry,
                // missing ones included, reads as FLATOVAL.
                object val = Attributes["PredefinedType"];
                if ((((val is string) 
                            && (string.IsNullOrEmpty(((string)(val))) == false)) 
                            && Enum.IsDefined(typeof(IfcDuctSilencerTypeEnum), val)))
                {
                    return ((IfcDuctSilencerTypeEnum)(Enum.Parse(typeof(IfcDuctSilencerTypeEnum), ((string)(val)))));
                }
                if ((val is IfcDuctSilencerTypeEnum))
                {
                    return ((IfcDuctSilencerTypeEnum)(val));
                }
                return IfcDuctSilencerTypeEnum.FLATOVAL;
            }
            set
            {
                this.SetAttribute("PredefinedType", value);
            }
        }
    }
}
