/*
 * Exposes an optional PredefinedType for a reinforced-soil earthworks element, read from the
 * inherited attribute map as a constant name or an enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcReinforcedSoil : IfcEarthworksElement
    {
        public IfcReinforcedSoilTypeEnum? PredefinedType {
            get
            {
              // Only an exact, case-sensitive constant name is parsed. A boxed enum is returned by
              // the next check, and anything else gives null.
              if (Attributes["PredefinedType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["PredefinedType"]) &&
                 Enum.IsDefined(typeof(IfcReinforcedSoilTypeEnum), Attributes["PredefinedType"])
              ) return (IfcReinforcedSoilTypeEnum)Enum.Parse(typeof(IfcReinforcedSoilTypeEnum), (string)Attributes["PredefinedType"]);

              if (Attributes["PredefinedType"] is IfcReinforcedSoilTypeEnum)
                    return (IfcReinforcedSoilTypeEnum?)Attributes["PredefinedType"];

                return default(IfcReinforcedSoilTypeEnum?);
            }
            set
            {
                this.SetAttribute<IfcReinforcedSoilTypeEnum?>("PredefinedType", value);
            }
        }
    }
}
