/*
 * Gives a conveyor flow segment an optional PredefinedType taken from the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcConveyorSegment : IfcFlowSegment
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// A string becomes an enum only when it is non-empty and names a member exactly. A stored
        /// enum value is passed through, and any other content yields null.
        /// </summary>
        public IfcConveyorSegmentTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcConveyorSegmentTypeEnum), value)) { return (IfcConveyorSegmentTypeEnum)Enum.Parse(typeof(IfcConveyorSegmentTypeEnum), (String)value); } if (value is IfcConveyorSegmentTypeEnum) { return (IfcConveyorSegmentTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        #endregion
    }
}
