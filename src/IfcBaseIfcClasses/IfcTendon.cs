/*
 * Tendon reinforcing element with an optional predefined type and seven measures: nominal
 * diameter, cross-section area, tension force, prestress, friction coefficient, anchorage slip and
 * minimum curvature radius. Each measure is stored as a nullable double and cast to its measure
 * wrapper on read. PredefinedType accepts a stored enum name or a boxed enum value and returns
 * null for anything else.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendon : IfcReinforcingElement
    {
        public IfcTendonTypeEnum? PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                // The string check runs first, so a text attribute naming a defined member is
                // parsed before the boxed-enum branch is tried.
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonTypeEnum), text))
                    return (IfcTendonTypeEnum)Enum.Parse(typeof(IfcTendonTypeEnum), text);
                if (attr is IfcTendonTypeEnum)
                    return (IfcTendonTypeEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTendonTypeEnum?>("PredefinedType", value); }
        }

        public IfcPositiveLengthMeasure NominalDiameter
        {
            // Unboxing to double? means a stored boxed float or int throws InvalidCastException
            // instead of being converted.
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["NominalDiameter"]; }
            set { this.SetAttribute<double?>("NominalDiameter", (double?)value); }
        }

        public IfcAreaMeasure CrossSectionArea
        {
            get { return (IfcAreaMeasure)(double?)Attributes["CrossSectionArea"]; }
            set { this.SetAttribute<double?>("CrossSectionArea", (double?)value); }
        }

        public IfcForceMeasure TensionForce
        {
            get { return (IfcForceMeasure)(double?)Attributes["TensionForce"]; }
            set { this.SetAttribute<double?>("TensionForce", (double?)value); }
        }

        public IfcPressureMeasure PreStress
        {
            get { return (IfcPressureMeasure)(double?)Attributes["PreStress"]; }
            set { this.SetAttribute<double?>("PreStress", (double?)value); }
        }

        public IfcNormalisedRatioMeasure FrictionCoefficient
        {
            // No range check on the coefficient happens in this class; the value goes to
            // SetAttribute as given.
            get { return (IfcNormalisedRatioMeasure)(double?)Attributes["FrictionCoefficient"]; }
            set { this.SetAttribute<double?>("FrictionCoefficient", (double?)value); }
        }

        public IfcPositiveLengthMeasure AnchorageSlip
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["AnchorageSlip"]; }
            set { this.SetAttribute<double?>("AnchorageSlip", (double?)value); }
        }

        public IfcPositiveLengthMeasure MinCurvatureRadius
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["MinCurvatureRadius"]; }
            set { this.SetAttribute<double?>("MinCurvatureRadius", (double?)value); }
        }
    }
}
