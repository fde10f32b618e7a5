/*
 * Ties a building element to the coverings applied to it. The element is stored as an Unknown
 * store id and resolved on every read. The coverings are held as an Aggregate, either fetched from
 * ObjectStore while loading or taken directly from the setter. LoadValues reads both columns after
 * the inherited ones.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelCoversBldgElements : IfcRelConnects
{
    // [1:1] [IfcElement]
    private Unknown refRelatingBuildingElement;
    // [1:?] [Aggregate of IfcCovering]
    private Aggregate<IfcCovering> aggRelatedCoverings;

    public IfcElement RelatingBuildingElement
    {
        get
        {
            EnsureLoaded();
            if (refRelatingBuildingElement == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcElement>(refRelatingBuildingElement);
        }
        set 
        {
            // Writing goes through the store first; only the id it returns is kept on this object.
            long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatingBuildingElement", value);
            refRelatingBuildingElement = new Unknown(id);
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
            // The aggregate is registered with the store under RelatedCoverings and then cached as
            // given.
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
      if (cols.Contains("RelatingBuildingElement"))
      {
        val = row.Field<long?>("RelatingBuildingElement");
      }
      if (val != null)
        refRelatingBuildingElement = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedCoverings"))
      {
        val = row.Field<long?>("RelatedCoverings");
      }
      // Resolved at load time, unlike the element reference above, which stays an id until it is
      // read.
      if (val != null)
        aggRelatedCoverings = ObjectStore.Get<Aggregate<IfcCovering>>(val.Value);
      }
    }
}
}
