/*
 * Gives the cooled beam type a PredefinedType that is never null.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCooledBeamType : IfcEnergyConversionDeviceType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Falls back to ACTIVE whenever the attribute is missing, empty, or neither an exact
        /// member name nor an IfcCooledBeamTypeEnum value. Callers therefore cannot tell an unset
        /// type from ACTIVE.
        /// </summary>
        public IfcCooledBeamTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCooledBeamTypeEnum), value)) { return (IfcCooledBeamTypeEnum)Enum.Parse(typeof(IfcCooledBeamTypeEnum), (String)value); } if (value is IfcCooledBeamTypeEnum) { return (IfcCooledBeamTypeEnum)value; } return IfcCooledBeamTypeEnum.ACTIVE; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
