/*
 * Gives a positioning referent an optional PredefinedType. It is parsed from a stored constant
 * name or taken from a stored enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcReferent : IfcPositioningElement
    {
        public IfcReferentTypeEnum? PredefinedType {
            get
            {
              if (Attributes["PredefinedType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["PredefinedType"]) &&
                 Enum.IsDefined(typeof(IfcReferentTypeEnum), Attributes["PredefinedType"])
              ) return (IfcReferentTypeEnum)Enum.Parse(typeof(IfcReferentTypeEnum), (string)Attributes["PredefinedType"]);

              if (Attributes["PredefinedType"] is IfcReferentTypeEnum)
                    return (IfcReferentTypeEnum?)Attributes["PredefinedType"];

                // The type is nullable, so unset, empty or unrecognised values read as null rather
                // than falling back to a constant as IfcRampType does.
                return default(IfcReferentTypeEnum?);
            }
            set
            {
                this.SetAttribute<IfcReferentTypeEnum?>("PredefinedType", value);
            }
        }
    }
}
