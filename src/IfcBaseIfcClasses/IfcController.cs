/*
 * Adds an optional PredefinedType, read from the Attributes table, to the distribution control
 * element.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcController : IfcDistributionControlElement
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Only a non-empty string that names a member exactly, such as "FLOATING", is parsed. A
        /// stored enum value is returned as is, and anything else gives null.
        /// </summary>
        public IfcControllerTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcControllerTypeEnum), value)) { return (IfcControllerTypeEnum)Enum.Parse(typeof(IfcControllerTypeEnum), (String)value); } if (value is IfcControllerTypeEnum) { return (IfcControllerTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
