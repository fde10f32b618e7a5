/*
 * Adds a nullable PredefinedType to IfcWorkControl, read from the Attributes map as either
 * member-name text or an IfcWorkScheduleTypeEnum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;

    public class IfcWorkSchedule : IfcWorkControl 
    {

      public IfcWorkScheduleTypeEnum? PredefinedType
      {
         get
         {
            object raw = Attributes["PredefinedType"];
            // Unmatched, empty or differently cased text yields null rather than an exception,
            // because Enum.IsDefined gates Enum.Parse; a stored enum value is returned as is.
            if (raw is string text && !string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcWorkScheduleTypeEnum), text)) { return (IfcWorkScheduleTypeEnum)Enum.Parse(typeof(IfcWorkScheduleTypeEnum), text); }
            if (raw is IfcWorkScheduleTypeEnum enumValue) { return enumValue; }
            return null;
         } 
         set {  this.SetAttribute<IfcWorkScheduleTypeEnum?>("PredefinedType",value); } 
      }

    }
}
