/*
 * Tendon anchor element whose PredefinedType getter parses a stored name or accepts a boxed enum
 * value. It returns null when the attribute is null, empty, an unknown or wrongly cased name, or
 * of any other type.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendonAnchor : IfcReinforcingElement
    {
        public IfcTendonAnchorTypeEnum? PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonAnchorTypeEnum), text))
                    return (IfcTendonAnchorTypeEnum)Enum.Parse(typeof(IfcTendonAnchorTypeEnum), text);
                if (attr is IfcTendonAnchorTypeEnum)
                    return (IfcTendonAnchorTypeEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTendonAnchorTypeEnum?>("PredefinedType", value); }
        }
    }
}
