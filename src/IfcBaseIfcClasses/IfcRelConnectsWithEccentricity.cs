/*
 * Adds one optional connection-geometry link to the structural member connection. Like the other
 * links, it is stored as an Unknown id and read from the ConnectionConstraint column after the
 * base class has loaded all of its own columns.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
{
    /// <summary>
    /// Wraps the store id of the connection geometry; it stays null until the link is set or
    /// loaded.
    /// </summary>
    private Unknown refConnectionConstraint;

    public IfcConnectionGeometry ConnectionConstraint
    {
        get
        {
            EnsureLoaded();
            if (refConnectionConstraint == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcConnectionGeometry>(refConnectionConstraint);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcConnectionGeometry>(this, "ConnectionConstraint", value);
            refConnectionConstraint = new Unknown(id);
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("ConnectionConstraint"))
      {
        val = row.Field<long?>("ConnectionConstraint");
      }
      if (val != null)
        refConnectionConstraint = new Unknown(val.Value);
      }
    }
}
}
