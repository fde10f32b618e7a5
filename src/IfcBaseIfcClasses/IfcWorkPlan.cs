/*
 * Adds a nullable PredefinedType to IfcWorkControl, read from the Attributes map as either
 * member-name text or an IfcWorkPlanTypeEnum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;

    public class IfcWorkPlan : IfcWorkControl 
    {

      public IfcWorkPlanTypeEnum? PredefinedType
      {
         get
         {
            object raw = Attributes["PredefinedType"];
            // Unmatched, empty or differently cased text yields null rather than an exception,
            // because Enum.IsDefined gates Enum.Parse.
            if (raw is string text && !string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcWorkPlanTypeEnum), text)) { return (IfcWorkPlanTypeEnum)Enum.Parse(typeof(IfcWorkPlanTypeEnum), text); }
            if (raw is IfcWorkPlanTypeEnum enumValue) { return enumValue; }
            return null;
         } 
         set {  this.SetAttribute<IfcWorkPlanTypeEnum?>("PredefinedType",value); } 
      }

    }
}
