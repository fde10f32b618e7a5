/*
 * Maps the stored PredefinedType attribute of a tube bundle occurrence to a nullable enum value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTubeBundle : IfcEnergyConversionDevice
    {
        /// <summary>
        /// A string parses only when it matches a member name exactly, case included; a stored enum
        /// value passes through; anything else gives null.
        /// </summary>
        public IfcTubeBundleTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTubeBundleTypeEnum), v)) { return (IfcTubeBundleTypeEnum)Enum.Parse(typeof(IfcTubeBundleTypeEnum), (string)v); } else if (v is IfcTubeBundleTypeEnum) return (IfcTubeBundleTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
