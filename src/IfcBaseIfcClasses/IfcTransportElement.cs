/*
 * Maps the stored PredefinedType attribute of a transport element occurrence to a nullable enum
 * value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcTransportElement : IfcTransportationDevice
    {
        /// <summary>
        /// A string parses only when it matches a member name exactly, case included; a stored enum
        /// value is returned as is; null, empty or unknown strings and other objects give null.
        /// </summary>
        public IfcTransportElementTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTransportElementTypeEnum), v)) { return (IfcTransportElementTypeEnum)Enum.Parse(typeof(IfcTransportElementTypeEnum), (string)v); } else if (v is IfcTransportElementTypeEnum) return (IfcTransportElementTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
