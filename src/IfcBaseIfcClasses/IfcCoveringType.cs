/*
 * Gives the covering type a PredefinedType that always holds a member.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCoveringType : IfcBuiltElementType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// A missing, empty or unmatched attribute reads as CEILING. For example, a stored
        /// lower-case "ceiling" reads as CEILING through this fallback, because the name check is
        /// case-sensitive.
        /// </summary>
        public IfcCoveringTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCoveringTypeEnum), value)) { return (IfcCoveringTypeEnum)Enum.Parse(typeof(IfcCoveringTypeEnum), (String)value); } if (value is IfcCoveringTypeEnum) { return (IfcCoveringTypeEnum)value; } return IfcCoveringTypeEnum.CEILING; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
