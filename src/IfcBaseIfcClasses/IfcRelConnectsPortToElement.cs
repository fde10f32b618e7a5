/*
 * Links a port to a distribution element, holding both ends as Unknown wrappers around store ids.
 * Setters register the new value with ObjectStore and keep the returned id. Getters call
 * EnsureLoaded and resolve the id each time. LoadValues copies both ids from a DataRow after the
 * inherited columns.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsPortToElement : IfcRelConnects
{
    // [1:1] [IfcPort]
    private Unknown refRelatingPort;
    // [1:1] [IfcDistributionElement]
    private Unknown refRelatedElement;

    public IfcPort RelatingPort
    {
        get
        {
            EnsureLoaded();
            if (refRelatingPort == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcPort>(refRelatingPort);
        }
        set 
        {
            // The id returned by the store replaces any earlier reference, so RelatingPort reads
            // back whatever the store holds under that id.
            long id = ObjectStore.SetInstanceAttribute<IfcPort>(this, "RelatingPort", value);
            refRelatingPort = new Unknown(id);
        }
    }

    public IfcDistributionElement RelatedElement
    {
        get
        {
            EnsureLoaded();
            if (refRelatedElement == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcDistributionElement>(refRelatedElement);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcDistributionElement>(this, "RelatedElement", value);
            refRelatedElement = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      // A row lacking the column or holding a database null keeps the current field value.
      if (cols.Contains("RelatingPort"))
      {
        val = row.Field<long?>("RelatingPort");
      }
      if (val != null)
        refRelatingPort = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedElement"))
      {
        val = row.Field<long?>("RelatedElement");
      }
      if (val != null)
        refRelatedElement = new Unknown(val.Value);
      }
    }
}
}
