/*
 * Maps the stored PredefinedType attribute of a tube bundle type to an enum value that is never
 * null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTubeBundleType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The parsing rules match the occurrence class, but a missing, empty or unmatched value
        /// returns FINNED instead of null.
        /// </summary>
        public IfcTubeBundleTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTubeBundleTypeEnum), v)) { return (IfcTubeBundleTypeEnum)Enum.Parse(typeof(IfcTubeBundleTypeEnum), (string)v); } else if (v is IfcTubeBundleTypeEnum) return (IfcTubeBundleTypeEnum)v; else return IfcTubeBundleTypeEnum.FINNED; } set { SetAttribute("PredefinedType", value); } }
    }

}
