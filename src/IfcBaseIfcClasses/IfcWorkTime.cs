/*
 * Adds start and finish dates and a recurrence pattern to IfcSchedulingTime. The dates are kept as
 * strings in the Attributes map. RecurrencePattern is a single referenced instance: LoadValues
 * binds an unloaded reference from the id in the row, the getter calls EnsureLoaded and resolves
 * it through the object store, and the setter writes through SetInstanceAttribute before caching
 * the value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    public class IfcWorkTime : IfcSchedulingTime 
    {
      /// <summary>
      /// Holds the unloaded pattern reference from LoadValues or the last value set; null makes the
      /// getter return null.
      /// </summary>
      IfcRecurrencePattern refRecurrencePattern = null; 

      public IfcDate StartDate
      {
         // The stored attribute must be a string or null, or the cast throws InvalidCastException.
         get { return (IfcDate)(string)Attributes["StartDate"]; } 
         set {  this.SetAttribute<string>("StartDate",(string)value); } 
      }
      public IfcDate FinishDate
      {
         get { return (IfcDate)(string)Attributes["FinishDate"]; } 
         set {  this.SetAttribute<string>("FinishDate",(string)value); } 
      }
      public IfcRecurrencePattern RecurrencePattern
      {
         get { EnsureLoaded(); return (refRecurrencePattern == null) ? null : ObjectStore.Get<IfcRecurrencePattern>((IInstance)refRecurrencePattern); } 
         set { ObjectStore.SetInstanceAttribute<IfcRecurrencePattern>(this, "RecurrencePattern", value); refRecurrencePattern = value; } 
      }

      protected override void LoadValues(DataRow row)
      {
         base.LoadValues(row);
         var columns = row.Table.Columns;
         // A missing column or DBNull cell leaves refRecurrencePattern as it was before this call.
         long? iRecurrencePattern = null; if(columns.Contains("RecurrencePattern")) { iRecurrencePattern = (long?)row.Field<long?>("RecurrencePattern"); } 
         if (iRecurrencePattern != null) { this.refRecurrencePattern = ObjectStore.Get<IfcRecurrencePattern>(iRecurrencePattern.Value, load: false, row: null); } 
      }

    }
}
