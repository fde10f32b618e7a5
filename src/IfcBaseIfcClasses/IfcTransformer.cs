/*
 * Maps the stored PredefinedType attribute of a transformer occurrence to a nullable enum value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTransformer : IfcEnergyConversionDevice
    {
        /// <summary>
        /// A string parses only when it matches a member name exactly, case included; a stored enum
        /// value passes through; anything else gives null.
        /// </summary>
        public IfcTransformerTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTransformerTypeEnum), v)) { return (IfcTransformerTypeEnum)Enum.Parse(typeof(IfcTransformerTypeEnum), (string)v); } else if (v is IfcTransformerTypeEnum) return (IfcTransformerTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
