/*
 * Maps the stored PredefinedType attribute of a transport element type to an enum value that is
 * never null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTransportElementType : IfcTransportationDeviceType
    {
        /// <summary>
        /// The parsing rules match the occurrence class, but the fallback is CRANEWAY, not null, so
        /// an unset or unmatched attribute cannot be told apart from a stored CRANEWAY.
        /// </summary>
        public IfcTransportElementTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTransportElementTypeEnum), v)) { return (IfcTransportElementTypeEnum)Enum.Parse(typeof(IfcTransportElementTypeEnum), (string)v); } else if (v is IfcTransportElementTypeEnum) return (IfcTransportElementTypeEnum)v; else return IfcTransportElementTypeEnum.CRANEWAY; } set { SetAttribute("PredefinedType", value); } }
    }

}
