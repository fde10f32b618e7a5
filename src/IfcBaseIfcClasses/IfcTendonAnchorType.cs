/*
 * Tendon anchor type whose PredefinedType reads a stored enum name or a boxed enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTendonAnchorType : IfcReinforcingElementType
    {
        public IfcTendonAnchorTypeEnum PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTendonAnchorTypeEnum), text))
                    return (IfcTendonAnchorTypeEnum)Enum.Parse(typeof(IfcTendonAnchorTypeEnum), text);
                if (attr is IfcTendonAnchorTypeEnum)
                    return (IfcTendonAnchorTypeEnum)attr;
                // Any other content, including null or a name in the wrong case, reads as COUPLER,
                // so the getter never returns an unset value.
                return IfcTendonAnchorTypeEnum.COUPLER;
            }
            set { this.SetAttribute<IfcTendonAnchorTypeEnum>("PredefinedType", value); }
        }
    }
}
