/*
 * Maps the stored PredefinedType attribute of a valve type to an enum value that is never null.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcValveType : IfcFlowControllerType
    {
        /// <summary>
        /// The parsing rules match the occurrence class, but a missing, empty or unmatched value
        /// returns AIRRELEASE instead of null.
        /// </summary>
        public IfcValveTypeEnum PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcValveTypeEnum), v)) { return (IfcValveTypeEnum)Enum.Parse(typeof(IfcValveTypeEnum), (string)v); } else if (v is IfcValveTypeEnum) return (IfcValveTypeEnum)v; else return IfcValveTypeEnum.AIRRELEASE; } set { SetAttribute("PredefinedType", value); } }
    }

}
