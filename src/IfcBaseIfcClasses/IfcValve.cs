/*
 * Maps the stored PredefinedType attribute of a valve occurrence to a nullable enum value.
 */
using System;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    
    public class IfcValve : IfcFlowController
    {
        /// <summary>
        /// A string must match a member name exactly, case included, to parse; a stored enum value
        /// passes through; anything else gives null.
        /// </summary>
        public IfcValveTypeEnum? PredefinedType { get { object v = Attributes["PredefinedType"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcValveTypeEnum), v)) { return (IfcValveTypeEnum)Enum.Parse(typeof(IfcValveTypeEnum), (string)v); } else if (v is IfcValveTypeEnum) return (IfcValveTypeEnum)v; else return null; } set { SetAttribute("PredefinedType", value); } }
    }

}
