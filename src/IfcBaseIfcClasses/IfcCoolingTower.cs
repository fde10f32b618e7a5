/*
 * Gives a cooling tower device an optional PredefinedType stored in the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCoolingTower : IfcEnergyConversionDevice
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// The setter stores whatever nullable enum it receives. The getter accepts that enum
        /// directly or an exact member-name string, and returns null for anything else.
        /// </summary>
        public IfcCoolingTowerTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCoolingTowerTypeEnum), value)) { return (IfcCoolingTowerTypeEnum)Enum.Parse(typeof(IfcCoolingTowerTypeEnum), (String)value); } if (value is IfcCoolingTowerTypeEnum) { return (IfcCoolingTowerTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
