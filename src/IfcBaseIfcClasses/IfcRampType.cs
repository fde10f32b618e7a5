/*
 * Exposes a ramp type's PredefinedType from the inherited attribute map. The value may be stored
 * as a constant name or as an enum value, and the getter falls back to a fixed constant when
 * neither form is usable.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcRampType : IfcBuiltElementType
    {
        public IfcRampTypeEnum PredefinedType {
            get
            {
              // A string passes IsDefined only if it exactly names a constant, and the check is
              // case-sensitive. "half_turn_ramp" or a numeric string such as "1" falls through to
              // the later checks.
              if (Attributes["PredefinedType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["PredefinedType"]) &&
                 Enum.IsDefined(typeof(IfcRampTypeEnum), Attributes["PredefinedType"])
              ) return (IfcRampTypeEnum)Enum.Parse(typeof(IfcRampTypeEnum), (string)Attributes["PredefinedType"]);

              if (Attributes["PredefinedType"] is IfcRampTypeEnum)
                    return (IfcRampTypeEnum)Attributes["PredefinedType"];

                // Missing, empty or unrecognised values read as HALF_TURN_RAMP, so a read cannot
                // tell them from an explicit setting.
                return IfcRampTypeEnum.HALF_TURN_RAMP;
            }
            set
            {
                this.SetAttribute<IfcRampTypeEnum>("PredefinedType", value);
            }
        }
    }
}
