/*
 * Extends the element connection with a text label and an aggregate of realizing elements. The
 * label is held in the inherited Attributes collection. The aggregate is resolved through
 * ObjectStore when the row is loaded.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
{
    // [0:?] [Aggregate of IfcElement]
    private Aggregate<IfcElement> aggRealizingElements;

    public IfcLabel ConnectionType
    {
        get 
        {
            // The attribute is cast to string, so it must hold a string or null. The setter writes
            // the label converted to a string, which keeps this cast valid.
            return (IfcLabel)(string)Attributes["ConnectionType"];
        }
        set 
        {
            SetAttribute("ConnectionType", (string)value);
        }
    }

    public Aggregate<IfcElement> RealizingElements
    {
        get
        {
            EnsureLoaded();
            if (aggRealizingElements == null)
            {
                return null;
            }
            return ObjectStore.Get<Aggregate<IfcElement>>(aggRealizingElements);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcElement>(this, "RealizingElements", value);
            aggRealizingElements = value;
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RealizingElements"))
      {
        val = row.Field<long?>("RealizingElements");
      }
      // The aggregate is fetched from the store at load time and kept as an object, not as an
      // Unknown id.
      if (val != null)
        aggRealizingElements = ObjectStore.Get<Aggregate<IfcElement>>(val.Value);
      }
    }
}
}
