/*
 * Gives a cooled beam device an optional PredefinedType stored in the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCooledBeam : IfcEnergyConversionDevice
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Enum.IsDefined guards Enum.Parse, so a string that names no member exactly returns null
        /// instead of throwing. An enum value already stored is returned directly.
        /// </summary>
        public IfcCooledBeamTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCooledBeamTypeEnum), value)) { return (IfcCooledBeamTypeEnum)Enum.Parse(typeof(IfcCooledBeamTypeEnum), (String)value); } if (value is IfcCooledBeamTypeEnum) { return (IfcCooledBeamTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
