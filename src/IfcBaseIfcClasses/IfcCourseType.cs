/*
 * Gives the course type a PredefinedType that is never null.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCourseType : IfcBuiltElementType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// The fallback to ARMOUR covers a missing, empty or unmatched attribute, so a type with no
        /// value set reads back as ARMOUR.
        /// </summary>
        public IfcCourseTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCourseTypeEnum), value)) { return (IfcCourseTypeEnum)Enum.Parse(typeof(IfcCourseTypeEnum), (String)value); } if (value is IfcCourseTypeEnum) { return (IfcCourseTypeEnum)value; } return IfcCourseTypeEnum.ARMOUR; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
