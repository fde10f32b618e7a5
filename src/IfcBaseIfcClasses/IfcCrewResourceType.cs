/*
 * Gives the crew resource type a PredefinedType that is never null.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCrewResourceType : IfcConstructionResourceType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// A missing, empty or unmatched attribute falls back to OFFICE, so callers cannot
        /// distinguish an unset type from an explicit OFFICE.
        /// </summary>
        public IfcCrewResourceTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCrewResourceTypeEnum), value)) { return (IfcCrewResourceTypeEnum)Enum.Parse(typeof(IfcCrewResourceTypeEnum), (String)value); } if (value is IfcCrewResourceTypeEnum) { return (IfcCrewResourceTypeEnum)value; } return IfcCrewResourceTypeEnum.OFFICE; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
