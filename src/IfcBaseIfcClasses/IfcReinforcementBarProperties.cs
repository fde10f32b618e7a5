/*
 * Holds reinforcement bar properties in the inherited attribute map. Area, depth and diameter are
 * nullable doubles, steel grade is a string, bar count is a nullable int, and BarSurface is an
 * optional enum. Every getter converts the stored value to its IFC type on read, and every setter
 * writes it back through SetAttribute.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcReinforcementBarProperties : IfcPreDefinedProperties
    {
        public IfcAreaMeasure TotalCrossSectionArea {
            get
            {
                return (IfcAreaMeasure)(double?)Attributes["TotalCrossSectionArea"];
            }
            set
            {
                this.SetAttribute<double?>("TotalCrossSectionArea", (double?)value);
            }
        }
        public IfcLabel SteelGrade {
            get
            {
                // A stored non-string value makes the string cast throw InvalidCastException,
                // while null passes on to the IfcLabel conversion.
                return (IfcLabel)(string)Attributes["SteelGrade"];
            }
            set
            {
                this.SetAttribute<string>("SteelGrade", (string)value);
            }
        }
        public IfcReinforcingBarSurfaceEnum? BarSurface {
            get
            {
              // A string must exactly name a constant, case-sensitively. A stored enum value is
              // accepted by the next check.
              if (Attributes["BarSurface"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["BarSurface"]) &&
                 Enum.IsDefined(typeof(IfcReinforcingBarSurfaceEnum), Attributes["BarSurface"])
              ) return (IfcReinforcingBarSurfaceEnum)Enum.Parse(typeof(IfcReinforcingBarSurfaceEnum), (string)Attributes["BarSurface"]);

              if (Attributes["BarSurface"] is IfcReinforcingBarSurfaceEnum)
                    return (IfcReinforcingBarSurfaceEnum?)Attributes["BarSurface"];

                // Unset or unrecognised surfaces read as null, not as any default constant.
                return default(IfcReinforcingBarSurfaceEnum?);
            }
            set
            {
                this.SetAttribute<IfcReinforcingBarSurfaceEnum?>("BarSurface", value);
            }
        }
        public IfcLengthMeasure EffectiveDepth {
            get
            {
                return (IfcLengthMeasure)(double?)Attributes["EffectiveDepth"];
            }
            set
            {
                this.SetAttribute<double?>("EffectiveDepth", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure NominalBarDiameter {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["NominalBarDiameter"];
            }
            set
            {
                this.SetAttribute<double?>("NominalBarDiameter", (double?)value);
            }
        }
        public IfcCountMeasure BarCount {
            get
            {
                // BarCount unboxes to int?, unlike the double-based measures in this class. A
                // stored double such as 4.0 throws InvalidCastException rather than becoming 4.
                return (IfcCountMeasure)(int?)Attributes["BarCount"];
            }
            set
            {
                this.SetAttribute<int?>("BarCount", (int?)value);
            }
        }
    }
}
