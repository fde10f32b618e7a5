/*
 * Relates a context to a set of definitions, deriving directly from IfcRelationship rather than
 * from the connection relationships. The context is held as an Unknown id and the definitions as
 * an Aggregate of a select type. Both are read from a DataRow after the base class and resolved
 * through ObjectStore by the getters.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelDeclares : IfcRelationship
{
    // [1:1] [IfcContext]
    private Unknown refRelatingContext;
    // [1:?] [Aggregate of IfcDefinitionSelect]
    private Aggregate<IfcDefinitionSelect> aggRelatedDefinitions;

    public IfcContext RelatingContext
    {
        get
        {
            EnsureLoaded();
            if (refRelatingContext == null)
                {
                    return null;
                }
            // The context is looked up in the store by its cached id on each read, after
            // EnsureLoaded.
            return ObjectStore.Get<IfcContext>(refRelatingContext);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcContext>(this, "RelatingContext", value);
            refRelatingContext = new Unknown(id);
        }
    }

    public Aggregate<IfcDefinitionSelect> RelatedDefinitions
    {
        get
        {
            EnsureLoaded();
            if (aggRelatedDefinitions == null)
            {
                return null;
            }
            return ObjectStore.Get<Aggregate<IfcDefinitionSelect>>(aggRelatedDefinitions);
        }
        set 
        {
            // The aggregate is registered with the store first, and then the caller's aggregate is
            // cached as is.
            ObjectStore.SetAggregateAttribute<IfcDefinitionSelect>(this, "RelatedDefinitions", value);
            aggRelatedDefinitions = value;
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingContext"))
      {
        val = row.Field<long?>("RelatingContext");
      }
      // An absent or null column leaves any earlier context reference in place.
      if (val != null)
        refRelatingContext = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedDefinitions"))
      {
        val = row.Field<long?>("RelatedDefinitions");
      }
      // Definitions are fetched as an aggregate object at load time rather than wrapped as an id.
      if (val != null)
        aggRelatedDefinitions = ObjectStore.Get<Aggregate<IfcDefinitionSelect>>(val.Value);
      }
    }
}
}
