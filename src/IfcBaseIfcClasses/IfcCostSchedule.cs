/*
 * A cost schedule control holding an optional PredefinedType, a Status label, and submission and
 * update timestamps, all read from and written to the Attributes table.
 */
using System;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCostSchedule : IfcControl
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Returns null unless the attribute is a non-empty exact member name or already an
        /// IfcCostScheduleTypeEnum.
        /// </summary>
        public IfcCostScheduleTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCostScheduleTypeEnum), value)) { return (IfcCostScheduleTypeEnum)Enum.Parse(typeof(IfcCostScheduleTypeEnum), (String)value); } if (value is IfcCostScheduleTypeEnum) { return (IfcCostScheduleTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        public IfcLabel Status { get { return (IfcLabel)(string)Attributes["Status"]; } 
            set { SetAttribute("Status", (string)value); } }
        /// <summary>
        /// The dates pass through the table as plain strings, so nothing here checks their format.
        /// </summary>
        public IfcDateTime SubmittedOn { get { return (IfcDateTime)(string)Attributes["SubmittedOn"]; } 
            set { SetAttribute("SubmittedOn", (string)value); } }
        public IfcDateTime UpdateDate { get { return (IfcDateTime)(string)Attributes["UpdateDate"]; } 
            set { SetAttribute("UpdateDate", (string)value); } }
        #endregion
    }
}
