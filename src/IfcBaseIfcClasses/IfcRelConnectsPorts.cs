/*
 * Joins two ports and, optionally, an element realizing the connection, storing each link as an
 * Unknown wrapping a store id. Reads run EnsureLoaded and return null for a link never set or
 * loaded; otherwise they resolve the id through ObjectStore. Writes pass the value to ObjectStore
 * and cache the id it returns. LoadValues reads the three id columns from a DataRow once the base
 * class has loaded its own.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsPorts : IfcRelConnects
{
    // [1:1] [IfcPort]
    private Unknown refRelatingPort;
    // [1:1] [IfcPort]
    private Unknown refRelatedPort;
    // [0:1] [IfcElement]
    private Unknown refRealizingElement;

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
            long id = ObjectStore.SetInstanceAttribute<IfcPort>(this, "RelatingPort", value);
            refRelatingPort = new Unknown(id);
        }
    }

    public IfcPort RelatedPort
    {
        get
        {
            EnsureLoaded();
            if (refRelatedPort == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcPort>(refRelatedPort);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcPort>(this, "RelatedPort", value);
            refRelatedPort = new Unknown(id);
        }
    }

    public IfcElement RealizingElement
    {
        get
        {
            EnsureLoaded();
            // RealizingElement is optional, so null here is a normal result and not only a sign of
            // an unloaded link.
            if (refRealizingElement == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcElement>(refRealizingElement);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RealizingElement", value);
            refRealizingElement = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      // Base attributes must be loaded first; this level only adds its reference columns on top.
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingPort"))
      {
        val = row.Field<long?>("RelatingPort");
      }
      if (val != null)
        refRelatingPort = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedPort"))
      {
        val = row.Field<long?>("RelatedPort");
      }
      if (val != null)
        refRelatedPort = new Unknown(val.Value);
      }
      {
      // Each block only assigns and never clears, so a null or absent RealizingElement column
      // leaves the current reference in place.
      long? val = null;
      if (cols.Contains("RealizingElement"))
      {
        val = row.Field<long?>("RealizingElement");
      }
      if (val != null)
        refRealizingElement = new Unknown(val.Value);
      }
    }
}
}
