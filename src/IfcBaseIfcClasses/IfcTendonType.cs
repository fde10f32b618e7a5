/*
 * Tendon type with a predefined type and three measures: nominal diameter, cross-section area and
 * sheath diameter. PredefinedType reads a stored enum name or a boxed enum value. The measures are
 * nullable doubles cast to their wrappers on read.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendonType : IfcReinforcingElementType
    {
        public IfcTendonTypeEnum PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonTypeEnum), text))
                    return (IfcTendonTypeEnum)Enum.Parse(typeof(IfcTendonTypeEnum), text);
                if (attr is IfcTendonTypeEnum)
                    return (IfcTendonTypeEnum)attr;
                // This is the fallback for null, empty, wrongly cased or unknown names and for
                // non-enum values, so an unset attribute reads the same as an explicit BAR.
                return IfcTendonTypeEnum.BAR;
            }
            set { this.SetAttribute<IfcTendonTypeEnum>("PredefinedType", value); }
        }

        public IfcPositiveLengthMeasure NominalDiameter
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["NominalDiameter"]; }
            set { this.SetAttribute<double?>("NominalDiameter", (double?)value); }
        }

        public IfcAreaMeasure CrossSectionArea
        {
            get { return (IfcAreaMeasure)(double?)Attributes["CrossSectionArea"]; }
            set { this.SetAttribute<double?>("CrossSectionArea", (double?)value); }
        }

        public IfcPositiveLengthMeasure SheathDiameter
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["SheathDiameter"]; }
            set { this.SetAttribute<double?>("SheathDiameter", (double?)value); }
        }
    }
}
