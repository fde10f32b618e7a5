/*
 * Relates a set of products to the spatial element that contains them. The product set is held as
 * an Aggregate object fetched from ObjectStore during loading or taken from the setter. The
 * containing structure is held as an Unknown id and resolved on each read. Both getters first call
 * EnsureLoaded.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelContainedInSpatialStructure : IfcRelConnects
{
    // [1:?] [Aggregate of IfcProduct]
    private Aggregate<IfcProduct> aggRelatedElements;
    // [1:1] [IfcSpatialElement]
    private Unknown refRelatingStructure;

    public Aggregate<IfcProduct> RelatedElements
    {
        get
        {
            EnsureLoaded();
            if (aggRelatedElements == null)
            {
                return null;
            }
            // The cached aggregate is passed to ObjectStore again on every read.
            return ObjectStore.Get<Aggregate<IfcProduct>>(aggRelatedElements);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcProduct>(this, "RelatedElements", value);
            aggRelatedElements = value;
        }
    }

    public IfcSpatialElement RelatingStructure
    {
        get
        {
            EnsureLoaded();
            if (refRelatingStructure == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcSpatialElement>(refRelatingStructure);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcSpatialElement>(this, "RelatingStructure", value);
            // Only the id returned by the store is kept, so the getter resolves the structure
            // afresh through ObjectStore.
            refRelatingStructure = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatedElements"))
      {
        val = row.Field<long?>("RelatedElements");
      }
      // A null or missing column leaves the field unchanged, and the getter then returns null
      // rather than an empty aggregate.
      if (val != null)
        aggRelatedElements = ObjectStore.Get<Aggregate<IfcProduct>>(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatingStructure"))
      {
        val = row.Field<long?>("RelatingStructure");
      }
      if (val != null)
        refRelatingStructure = new Unknown(val.Value);
      }
    }
}
}
