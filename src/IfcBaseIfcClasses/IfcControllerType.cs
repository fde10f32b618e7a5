/*
 * Gives the controller type a PredefinedType that always has a value.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcControllerType : IfcDistributionControlElementType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Parsing matches the occurrence class, but a missing, empty or unmatched entry falls back
        /// to FLOATING. An empty type and an explicit FLOATING therefore read back the same.
        /// </summary>
        public IfcControllerTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcControllerTypeEnum), value)) { return (IfcControllerTypeEnum)Enum.Parse(typeof(IfcControllerTypeEnum), (String)value); } if (value is IfcControllerTypeEnum) { return (IfcControllerTypeEnum)value; } return IfcControllerTypeEnum.FLOATING; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
