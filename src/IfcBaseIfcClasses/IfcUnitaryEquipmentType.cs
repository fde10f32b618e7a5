/*
 * Maps the stored PredefinedType attribute of a unitary equipment type to an enum value that is
 * never null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcUnitaryEquipmentType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The parsing rules match the occurrence class, but a missing, empty or unmatched value
        /// returns AIRCONDITIONINGUNIT instead of null.
        /// </summary>
        public IfcUnitaryEquipmentTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcUnitaryEquipmentTypeEnum), v)) { return (IfcUnitaryEquipmentTypeEnum)Enum.Parse(typeof(IfcUnitaryEquipmentTypeEnum), (string)v); } else if (v is IfcUnitaryEquipmentTypeEnum) return (IfcUnitaryEquipmentTypeEnum)v; else return IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT; } set { SetAttribute("PredefinedType", value); } }
    }

}
