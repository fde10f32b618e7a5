/*
 * Links a structural activity to the item it is assigned to, where that item is a select type
 * rather than a single class. Because of that, the relating end is held as an IInstance and goes
 * through the non-generic ObjectStore calls with casts. The related activity follows the usual
 * pattern of an Unknown id resolved on each read.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsStructuralActivity : IfcRelConnects
{
    // [1:1] [IfcStructuralActivityAssignmentSelect]
    private IInstance refRelatingElement;
    // [1:1] [IfcStructuralActivity]
    private Unknown refRelatedStructuralActivity;

    public IfcStructuralActivityAssignmentSelect RelatingElement
    {
        get
        {
            EnsureLoaded();
            if (refRelatingElement == null)
                {
                    return null;
                }
            // The result of the non-generic Get is cast to the select type. A stored instance that
            // does not implement it throws InvalidCastException.
            return (IfcStructuralActivityAssignmentSelect)ObjectStore.Get(refRelatingElement);
        }
        set 
        {
            // The select value must be an Instance at runtime for this cast to succeed. Unlike the
            // other setters, this one caches the value itself, not an id wrapper.
            ObjectStore.SetInstanceAttribute(this, "RelatingElement", (Instance)value);
            refRelatingElement = value;
        }
    }

    public IfcStructuralActivity RelatedStructuralActivity
    {
        get
        {
            EnsureLoaded();
            if (refRelatedStructuralActivity == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcStructuralActivity>(refRelatedStructuralActivity);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcStructuralActivity>(this, "RelatedStructuralActivity", value);
            refRelatedStructuralActivity = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingElement"))
      {
        val = row.Field<long?>("RelatingElement");
      }
      // Loading puts an Unknown into the IInstance field. The field can therefore hold either a
      // loaded id wrapper or the object last passed to the setter.
      if (val != null)
        refRelatingElement = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedStructuralActivity"))
      {
        val = row.Field<long?>("RelatedStructuralActivity");
      }
      if (val != null)
        refRelatedStructuralActivity = new Unknown(val.Value);
      }
    }
}
}
