/*
 * Tank type whose PredefinedType getter reads a stored enum name or a boxed enum value and
 * otherwise falls back to BASIN.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTankType : IfcFlowStorageDeviceType
    {
        public IfcTankTypeEnum PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTankTypeEnum), text))
                    return (IfcTankTypeEnum)Enum.Parse(typeof(IfcTankTypeEnum), text);
                if (attr is IfcTankTypeEnum)
                    return (IfcTankTypeEnum)attr;
                // A boxed int, a lower-case name, an empty string and null all end here, so an
                // unset attribute reads the same as an explicit BASIN.
                return IfcTankTypeEnum.BASIN;
            }
            set { this.SetAttribute<IfcTankTypeEnum>("PredefinedType", value); }
        }
    }
}
