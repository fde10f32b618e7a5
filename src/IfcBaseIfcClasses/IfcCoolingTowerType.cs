/*
 * Gives the cooling tower type a PredefinedType that always resolves to a member.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCoolingTowerType : IfcEnergyConversionDeviceType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// A missing, empty or unmatched attribute reads as MECHANICALFORCEDDRAFT, so setting that
        /// member and leaving the attribute unset look identical to callers of this getter.
        /// </summary>
        public IfcCoolingTowerTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCoolingTowerTypeEnum), value)) { return (IfcCoolingTowerTypeEnum)Enum.Parse(typeof(IfcCoolingTowerTypeEnum), (String)value); } if (value is IfcCoolingTowerTypeEnum) { return (IfcCoolingTowerTypeEnum)value; } return IfcCoolingTowerTypeEnum.MECHANICALFORCEDDRAFT; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
