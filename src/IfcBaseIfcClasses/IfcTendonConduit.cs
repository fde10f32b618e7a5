/*
 * Tendon conduit element whose PredefinedType getter parses a stored name or accepts a boxed enum
 * value. It returns null when the attribute is null, empty, an unknown or wrongly cased name, or
 * of any other type.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendonConduit : IfcReinforcingElement
    {
        public IfcTendonConduitTypeEnum? PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonConduitTypeEnum), text))
                    return (IfcTendonConduitTypeEnum)Enum.Parse(typeof(IfcTendonConduitTypeEnum), text);
                if (attr is IfcTendonConduitTypeEnum)
                    return (IfcTendonConduitTypeEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTendonConduitTypeEnum?>("PredefinedType", value); }
        }
    }
}
