/*
 * Adds bar geometry and classification to the abstract reinforcing element. Three numeric measures
 * are stored as nullable doubles. Two optional enums, PredefinedType and BarSurface, accept either
 * a stored constant name or a stored enum value. Every value lives in the inherited attribute map,
 * with SteelGrade coming from IfcReinforcingElement.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcReinforcingBar : IfcReinforcingElement
    {
        public IfcPositiveLengthMeasure NominalDiameter {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["NominalDiameter"];
            }
            set
            {
                this.SetAttribute<double?>("NominalDiameter", (double?)value);
            }
        }
        /// <summary>
        /// CrossSectionArea is an area rather than a length, but it follows the same
        /// nullable-double unboxing rule as the two length measures.
        /// </summary>
        public IfcAreaMeasure CrossSectionArea {
            get
            {
                return (IfcAreaMeasure)(double?)Attributes["CrossSectionArea"];
            }
            set
            {
                this.SetAttribute<double?>("CrossSectionArea", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure BarLength {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["BarLength"];
            }
            set
            {
                this.SetAttribute<double?>("BarLength", (double?)value);
            }
        }
        public IfcReinforcingBarTypeEnum? PredefinedType {
            get
            {
              // A string counts only when it exactly names a constant. For example, "ANCHORING"
              // parses, while "anchoring" or an empty string ends up as null.
              if (Attributes["PredefinedType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["PredefinedType"]) &&
                 Enum.IsDefined(typeof(IfcReinforcingBarTypeEnum), Attributes["PredefinedType"])
              ) return (IfcReinforcingBarTypeEnum)Enum.Parse(typeof(IfcReinforcingBarTypeEnum), (string)Attributes["PredefinedType"]);

              if (Attributes["PredefinedType"] is IfcReinforcingBarTypeEnum)
                    return (IfcReinforcingBarTypeEnum?)Attributes["PredefinedType"];

                // Null means unset or unreadable. IfcReinforcingBarType instead falls back to
                // ANCHORING for the same enum.
                return default(IfcReinforcingBarTypeEnum?);
            }
            set
            {
                this.SetAttribute<IfcReinforcingBarTypeEnum?>("PredefinedType", value);
            }
        }
        public IfcReinforcingBarSurfaceEnum? BarSurface {
            get
            {
              // These are the same parsing rules as BarSurface in IfcReinforcementBarProperties,
              // so both classes read a stored surface identically.
              if (Attributes["BarSurface"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["BarSurface"]) &&
                 Enum.IsDefined(typeof(IfcReinforcingBarSurfaceEnum), Attributes["BarSurface"])
              ) return (IfcReinforcingBarSurfaceEnum)Enum.Parse(typeof(IfcReinforcingBarSurfaceEnum), (string)Attributes["BarSurface"]);

              if (Attributes["BarSurface"] is IfcReinforcingBarSurfaceEnum)
                    return (IfcReinforcingBarSurfaceEnum?)Attributes["BarSurface"];

                return default(IfcReinforcingBarSurfaceEnum?);
            }
            set
            {
                this.SetAttribute<IfcReinforcingBarSurfaceEnum?>("BarSurface", value);
            }
        }
    }
}
