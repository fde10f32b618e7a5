/*
 * Gives a course building element an optional PredefinedType from the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCourse : IfcBuiltElement
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// A non-empty string naming a member exactly, or a stored enum value, gives the type. Any
        /// other content, including an empty string, gives null.
        /// </summary>
        public IfcCourseTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCourseTypeEnum), value)) { return (IfcCourseTypeEnum)Enum.Parse(typeof(IfcCourseTypeEnum), (String)value); } if (value is IfcCourseTypeEnum) { return (IfcCourseTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
