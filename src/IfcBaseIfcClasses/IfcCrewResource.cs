/*
 * Gives a crew construction resource an optional PredefinedType stored in the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCrewResource : IfcConstructionResource
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Only a non-empty exact member name or a stored enum value produces a type. Every other
        /// value, including a null entry, returns null.
        /// </summary>
        public IfcCrewResourceTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCrewResourceTypeEnum), value)) { return (IfcCrewResourceTypeEnum)Enum.Parse(typeof(IfcCrewResourceTypeEnum), (String)value); } if (value is IfcCrewResourceTypeEnum) { return (IfcCrewResourceTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
