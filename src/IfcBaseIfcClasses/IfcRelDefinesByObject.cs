/*
 * Relates a set of objects to one relating object. The set is held as an Aggregate, either fetched
 * from ObjectStore during loading or passed to the setter. The single object is held as an Unknown
 * store id and resolved on each read. LoadValues fills both from a DataRow after the base class.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelDefinesByObject : IfcRelDefines
{
    // [1:?] [Aggregate of IfcObject]
    private Aggregate<IfcObject> aggRelatedObjects;
    // [1:1] [IfcObject]
    private Unknown refRelatingObject;

    public Aggregate<IfcObject> RelatedObjects
    {
        get
        {
            EnsureLoaded();
            if (aggRelatedObjects == null)
            {
                return null;
            }
            // The cached aggregate object is handed to ObjectStore.Get, which supplies the value
            // returned.
            return ObjectStore.Get<Aggregate<IfcObject>>(aggRelatedObjects);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcObject>(this, "RelatedObjects", value);
            aggRelatedObjects = value;
        }
    }

    public IfcObject RelatingObject
    {
        get
        {
            EnsureLoaded();
            if (refRelatingObject == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcObject>(refRelatingObject);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcObject>(this, "RelatingObject", value);
            // Only the returned id is cached, so a later read goes back to the store for the
            // object.
            refRelatingObject = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatedObjects"))
      {
        val = row.Field<long?>("RelatedObjects");
      }
      // Resolved eagerly into an aggregate; a missing or null column keeps the current value.
      if (val != null)
        aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObject>>(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatingObject"))
      {
        val = row.Field<long?>("RelatingObject");
      }
      // Only the id is wrapped here; the object itself is fetched when RelatingObject is read.
      if (val != null)
        refRelatingObject = new Unknown(val.Value);
      }
    }
}
}
