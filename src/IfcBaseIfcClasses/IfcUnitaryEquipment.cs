/*
 * Maps the stored PredefinedType attribute of a unitary equipment occurrence to a nullable enum
 * value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcUnitaryEquipment : IfcEnergyConversionDevice
    {
        /// <summary>
        /// A string parses only when it matches a member name exactly, case included; a stored enum
        /// value passes through; anything else gives null.
        /// </summary>
        public IfcUnitaryEquipmentTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcUnitaryEquipmentTypeEnum), v)) { return (IfcUnitaryEquipmentTypeEnum)Enum.Parse(typeof(IfcUnitaryEquipmentTypeEnum), (string)v); } else if (v is IfcUnitaryEquipmentTypeEnum) return (IfcUnitaryEquipmentTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
