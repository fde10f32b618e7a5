/*
 * Tank occurrence whose PredefinedType getter accepts either a stored enum name or a boxed enum
 * value, and returns null for anything else.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcTank : IfcFlowStorageDevice
    {
        public IfcTankTypeEnum? PredefinedType
        {
            get
            {
                var attr = Attributes["PredefinedType"];
                var text = attr as string;
                // IsDefined with a string matches member names only and is case-sensitive, so
                // "basin" or a numeric string fails here.
                if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcTankTypeEnum), text))
                    return (IfcTankTypeEnum)Enum.Parse(typeof(IfcTankTypeEnum), text);
                if (attr is IfcTankTypeEnum)
                    return (IfcTankTypeEnum)attr;
                return null;
            }
            set { this.SetAttribute<IfcTankTypeEnum?>("PredefinedType", value); }
        }
    }
}
