/*
 * Maps the stored PredefinedType attribute of a unitary control element occurrence to a nullable
 * enum value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcUnitaryControlElement : IfcDistributionControlElement
    {
        /// <summary>
        /// A string parses only when it matches a member name exactly, case included; a stored enum
        /// value passes through; anything else gives null.
        /// </summary>
        public IfcUnitaryControlElementTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcUnitaryControlElementTypeEnum), v)) { return (IfcUnitaryControlElementTypeEnum)Enum.Parse(typeof(IfcUnitaryControlElementTypeEnum), (string)v); } else if (v is IfcUnitaryControlElementTypeEnum) return (IfcUnitaryControlElementTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
