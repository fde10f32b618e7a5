/*
 * Ties a space to the coverings applied to it. Both ends are kept as objects rather than id
 * wrappers. The space and the covering aggregate are fetched from ObjectStore when the row is
 * loaded, and setters cache the objects passed in after registering them with the store.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelCoversSpaces : IfcRelConnects
{
    // [1:1] [IfcSpace]
    private IfcSpace refRelatingSpace;
    // [1:?] [Aggregate of IfcCovering]
    private Aggregate<IfcCovering> aggRelatedCoverings;

    public IfcSpace RelatingSpace
    {
        get
        {
            EnsureLoaded();
            if (refRelatingSpace == null)
                {
                    return null;
                }
            // The cached space object itself is handed to ObjectStore.Get, and that call's result
            // is what the getter returns.
            return ObjectStore.Get<IfcSpace>(refRelatingSpace);
        }
        set 
        {
            ObjectStore.SetInstanceAttribute<IfcSpace>(this, "RelatingSpace", value);
            // The store's return value is not used because the space object is cached directly.
            refRelatingSpace = value;
        }
    }

    public Aggregate<IfcCovering> RelatedCoverings
    {
        get
        {
            EnsureLoaded();
            if (aggRelatedCoverings == null)
            {
                return null;
            }
            return ObjectStore.Get<Aggregate<IfcCovering>>(aggRelatedCoverings);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcCovering>(this, "RelatedCoverings", value);
            aggRelatedCoverings = value;
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingSpace"))
      {
        val = row.Field<long?>("RelatingSpace");
      }
      // The space is resolved during loading, so later reads start from an object rather than an
      // id.
      if (val != null)
        refRelatingSpace = ObjectStore.Get<IfcSpace>(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedCoverings"))
      {
        val = row.Field<long?>("RelatedCoverings");
      }
      if (val != null)
        aggRelatedCoverings = ObjectStore.Get<Aggregate<IfcCovering>>(val.Value);
      }
    }
}
}
