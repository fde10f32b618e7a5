/*
 * Holds three links from a connection relationship to other instances: an optional connection
 * geometry and the relating and related elements. Each link is kept only as an Unknown wrapping a
 * store id. Reads call EnsureLoaded and then resolve the id through ObjectStore. Writes hand the
 * new value to ObjectStore and keep the id it returns. LoadValues fills the ids from a DataRow
 * after the base class has loaded its own columns.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsElements : IfcRelConnects
{
    // [0:1] [IfcConnectionGeometry]
    private Unknown refConnectionGeometry;
    // [1:1] [IfcElement]
    private Unknown refRelatingElement;
    // [1:1] [IfcElement]
    private Unknown refRelatedElement;

    public IfcConnectionGeometry ConnectionGeometry
    {
        get
        {
            EnsureLoaded();
            // A null field means no id was ever loaded or set, so the getter returns null without
            // asking the store.
            if (refConnectionGeometry == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcConnectionGeometry>(refConnectionGeometry);
        }
        set 
        {
            // The store records the value on this instance under the attribute name and returns
            // its id. Only that id is cached, so every later read goes back to ObjectStore with
            // it.
            long id = ObjectStore.SetInstanceAttribute<IfcConnectionGeometry>(this, "ConnectionGeometry", value);
            refConnectionGeometry = new Unknown(id);
        }
    }

    public IfcElement RelatingElement
    {
        get
        {
            EnsureLoaded();
            if (refRelatingElement == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcElement>(refRelatingElement);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatingElement", value);
            refRelatingElement = new Unknown(id);
        }
    }

    public IfcElement RelatedElement
    {
        get
        {
            EnsureLoaded();
            if (refRelatedElement == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcElement>(refRelatedElement);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatedElement", value);
            refRelatedElement = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      // The base call comes first so inherited attributes are loaded from the same row before this
      // level's three reference columns.
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      // A missing column or a database null leaves the field as it was, so a row without this
      // column does not clear an id set earlier.
      if (cols.Contains("ConnectionGeometry"))
      {
        val = row.Field<long?>("ConnectionGeometry");
      }
      if (val != null)
        refConnectionGeometry = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatingElement"))
      {
        val = row.Field<long?>("RelatingElement");
      }
      if (val != null)
        refRelatingElement = new Unknown(val.Value);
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
