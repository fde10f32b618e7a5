/*
 * Tendon conduit type whose PredefinedType reads a stored enum name or a boxed enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendonConduitType : IfcReinforcingElementType
    {
        public IfcTendonConduitTypeEnum PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonConduitTypeEnum), text))
                    return (IfcTendonConduitTypeEnum)Enum.Parse(typeof(IfcTendonConduitTypeEnum), text);
                if (attr is IfcTendonConduitTypeEnum)
                    return (IfcTendonConduitTypeEnum)attr;
                // Null, an empty string, a wrongly cased or unknown name, and a non-enum value all
                // read as COUPLER, so an unset attribute looks like an explicit COUPLER.
                return IfcTendonConduitTypeEnum.COUPLER;
            }
            set { this.SetAttribute<IfcTendonConduitTypeEnum>("PredefinedType", value); }
        }
    }
}
