/*
 * Serves as the abstract base for work plans and schedules, adding dates, durations, a purpose
 * label and a list of creators to IfcControl. Scalar properties are stored in the Attributes map
 * as strings and converted to and from their wrapper types on each access. Creators works like the
 * other aggregate properties: LoadValues binds an unloaded reference from the row's aggregate id,
 * the getter calls EnsureLoaded and resolves it through the object store, and the setter writes
 * through the store before caching the value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    public abstract class IfcWorkControl : IfcControl 
    {
      /// <summary>
      /// Holds the unloaded Creators reference from LoadValues or the last value set; null makes
      /// the getter return null.
      /// </summary>
      Aggregate<IfcPerson> aggCreators = null; 

      public IfcDateTime CreationDate
      {
         // The stored attribute must be a string or null; any other boxed type makes the string
         // cast throw InvalidCastException.
         get { return (IfcDateTime)(string)Attributes["CreationDate"]; } 
         // The wrapper is converted back to a string, so the attribute holds text, matching what
         // the getter expects.
         set {  this.SetAttribute<string>("CreationDate",(string)value); } 
      }
      public IfcLabel Purpose
      {
         get { return (IfcLabel)(string)Attributes["Purpose"]; } 
         set {  this.SetAttribute<string>("Purpose",(string)value); } 
      }
      public IfcDuration Duration
      {
         get { return (IfcDuration)(string)Attributes["Duration"]; } 
         set {  this.SetAttribute<string>("Duration",(string)value); } 
      }
      public IfcDuration TotalFloat
      {
         get { return (IfcDuration)(string)Attributes["TotalFloat"]; } 
         set {  this.SetAttribute<string>("TotalFloat",(string)value); } 
      }
      public IfcDateTime StartTime
      {
         get { return (IfcDateTime)(string)Attributes["StartTime"]; } 
         set {  this.SetAttribute<string>("StartTime",(string)value); } 
      }
      public IfcDateTime FinishTime
      {
         get { return (IfcDateTime)(string)Attributes["FinishTime"]; } 
         set {  this.SetAttribute<string>("FinishTime",(string)value); } 
      }
      public Aggregate<IfcPerson> Creators
      {
         get { EnsureLoaded(); return (aggCreators == null) ? null : ObjectStore.Get<Aggregate<IfcPerson>>((IInstance)aggCreators); } 
         // The store is updated before the field, so if SetAggregateAttribute throws, the cached
         // value stays as it was.
         set { ObjectStore.SetAggregateAttribute<IfcPerson>(this, "Creators", value); aggCreators = value; } 
      }

      protected override void LoadValues(DataRow row)
      {
         base.LoadValues(row);
         var columns = row.Table.Columns;
         // A missing column or DBNull cell leaves aggCreators as it was before this call.
         long? iCreators = null; if(columns.Contains("Creators")) { iCreators = (long?)row.Field<long?>("Creators"); } 
         if (iCreators != null) { this.aggCreators = ObjectStore.Get<Aggregate<IfcPerson>>(iCreators.Value, load: false, row: null); } 
      }

    }
}
