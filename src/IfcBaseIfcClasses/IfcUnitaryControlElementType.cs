/*
 * Maps the stored PredefinedType attribute of a unitary control element type to an enum value that
 * is never null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcUnitaryControlElementType : IfcDistributionControlElementType
    {
        /// <summary>
        /// The parsing rules match the occurrence class, but a missing, empty or unmatched value
        /// returns ALARMPANEL instead of null.
        /// </summary>
        public IfcUnitaryControlElementTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcUnitaryControlElementTypeEnum), v)) { return (IfcUnitaryControlElementTypeEnum)Enum.Parse(typeof(IfcUnitaryControlElementTypeEnum), (string)v); } else if (v is IfcUnitaryControlElementTypeEnum) return (IfcUnitaryControlElementTypeEnum)v; else return IfcUnitaryControlElementTypeEnum.ALARMPANEL; } set { SetAttribute("PredefinedType", value); } }
    }

}
