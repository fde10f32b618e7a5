/*
 * Gives the conveyor segment type a non-nullable PredefinedType backed by the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcConveyorSegmentType : IfcFlowSegmentType
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Unlike the occurrence class, an absent, empty or unrecognised value does not give null
        /// but falls back to BELTCONVEYOR. A lower-case "beltconveyor", for example, is
        /// unrecognised and reads back as BELTCONVEYOR.
        /// </summary>
        public IfcConveyorSegmentTypeEnum PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcConveyorSegmentTypeEnum), value)) { return (IfcConveyorSegmentTypeEnum)Enum.Parse(typeof(IfcConveyorSegmentTypeEnum), (String)value); } if (value is IfcConveyorSegmentTypeEnum) { return (IfcConveyorSegmentTypeEnum)value; } return IfcConveyorSegmentTypeEnum.BELTCONVEYOR; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
