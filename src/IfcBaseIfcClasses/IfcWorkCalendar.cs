/*
 * Adds a predefined type and two work-time aggregates to IfcControl. PredefinedType is read from
 * the Attributes map and written with SetAttribute. Each aggregate property is backed by a private
 * field that LoadValues fills with an unloaded reference built from the aggregate id in the row.
 * Getters call EnsureLoaded, then resolve that field through the object store. Setters write the
 * new aggregate through the store first, then cache it in the field.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    public class IfcWorkCalendar : IfcControl 
    {
      /// <summary>
      /// Holds an unloaded aggregate reference from LoadValues or the value last set; null means
      /// the getter returns null.
      /// </summary>
      Aggregate<IfcWorkTime> aggWorkingTimes = null; 
      Aggregate<IfcWorkTime> aggExceptionTimes = null; 

      public IfcWorkCalendarTypeEnum? PredefinedType
      {
         get
         {
            object raw = Attributes["PredefinedType"];
            // Text becomes an enum value only if it names a member, since Enum.IsDefined is
            // checked before Enum.Parse; both are case-sensitive, so unknown or lowercase text
            // falls through to null instead of throwing.
            if (raw is string text && !string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcWorkCalendarTypeEnum), text)) { return (IfcWorkCalendarTypeEnum)Enum.Parse(typeof(IfcWorkCalendarTypeEnum), text); }
            if (raw is IfcWorkCalendarTypeEnum enumValue) { return enumValue; }
            // Null, empty text, unmatched text or any other stored type all yield null.
            return null;
         } 
         set {  this.SetAttribute<IfcWorkCalendarTypeEnum?>("PredefinedType",value); } 
      }
      public Aggregate<IfcWorkTime> WorkingTimes
      {
         get { EnsureLoaded(); return (aggWorkingTimes == null) ? null : ObjectStore.Get<Aggregate<IfcWorkTime>>((IInstance)aggWorkingTimes); } 
         set { ObjectStore.SetAggregateAttribute<IfcWorkTime>(this, "WorkingTimes", value); aggWorkingTimes = value; } 
      }
      public Aggregate<IfcWorkTime> ExceptionTimes
      {
         get { EnsureLoaded(); return (aggExceptionTimes == null) ? null : ObjectStore.Get<Aggregate<IfcWorkTime>>((IInstance)aggExceptionTimes); } 
         set { ObjectStore.SetAggregateAttribute<IfcWorkTime>(this, "ExceptionTimes", value); aggExceptionTimes = value; } 
      }

      protected override void LoadValues(DataRow row)
      {
         base.LoadValues(row);
         var columns = row.Table.Columns;
         // If the row lacks the column, the field keeps its earlier value; a DBNull cell reads as
         // null and likewise leaves it unchanged.
         long? iWorkingTimes = null; if(columns.Contains("WorkingTimes")) { iWorkingTimes = (long?)row.Field<long?>("WorkingTimes"); } 
         // load false binds the id without reading the aggregate's members here.
         if (iWorkingTimes != null) { this.aggWorkingTimes = ObjectStore.Get<Aggregate<IfcWorkTime>>(iWorkingTimes.Value, load: false, row: null); } 
         long? iExceptionTimes = null; if(columns.Contains("ExceptionTimes")) { iExceptionTimes = (long?)row.Field<long?>("ExceptionTimes"); } 
         if (iExceptionTimes != null) { this.aggExceptionTimes = ObjectStore.Get<Aggregate<IfcWorkTime>>(iExceptionTimes.Value, load: false, row: null); } 
      }

    }
}
