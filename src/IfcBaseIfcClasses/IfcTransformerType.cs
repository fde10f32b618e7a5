/*
 * Maps the stored PredefinedType attribute of a transformer type to an enum value that is never
 * null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTransformerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Parsing works as in the occurrence class, but a missing, empty or unmatched value
        /// returns CHOPPER instead of null, so an unset attribute reads the same as a stored
        /// CHOPPER.
        /// </summary>
        public IfcTransformerTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTransformerTypeEnum), v)) { return (IfcTransformerTypeEnum)Enum.Parse(typeof(IfcTransformerTypeEnum), (string)v); } else if (v is IfcTransformerTypeEnum) return (IfcTransformerTypeEnum)v; else return IfcTransformerTypeEnum.CHOPPER; } set { SetAttribute("PredefinedType", value); } }
    }

}
