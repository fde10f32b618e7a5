/*
 * Connects a structural member to a structural connection, with optional boundary and connection
 * conditions, an optional placement and a length value. Four links are kept as Unknown wrappers
 * around store ids and resolved through ObjectStore on each read. The placement is held as an
 * IfcAxis2Placement3D object instead: it is fetched from the store while loading, or it is the
 * object passed to its setter. The length value is not a field but lives in the inherited
 * Attributes collection as a nullable double. LoadValues reads the five id columns after the base
 * class has loaded its row.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsStructuralMember : IfcRelConnects
{
    // [1:1] [IfcStructuralMember]
    private Unknown refRelatingStructuralMember;
    // [1:1] [IfcStructuralConnection]
    private Unknown refRelatedStructuralConnection;
    // [0:1] [IfcBoundaryCondition]
    private Unknown refAppliedCondition;
    // [0:1] [IfcStructuralConnectionCondition]
    private Unknown refAdditionalConditions;
    // [0:1] [IfcAxis2Placement3D]
    private IfcAxis2Placement3D refConditionCoordinateSystem;

    public IfcLengthMeasure SupportedLength
    {
        get 
        {
            // The attribute is unboxed to double? before the conversion, so it must hold a boxed
            // double or null. A boxed value of another numeric type, such as an int, would throw
            // InvalidCastException.
            return (IfcLengthMeasure)(double?)Attributes["SupportedLength"];
        }
        set 
        {
            // Stored as a nullable double, which matches the unboxing done by the getter.
            SetAttribute("SupportedLength", (double?)value);
        }
    }

    public IfcStructuralMember RelatingStructuralMember
    {
        get
        {
            EnsureLoaded();
            if (refRelatingStructuralMember == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcStructuralMember>(refRelatingStructuralMember);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcStructuralMember>(this, "RelatingStructuralMember", value);
            // Only the returned id is cached; the getter resolves it again through ObjectStore
            // each time.
            refRelatingStructuralMember = new Unknown(id);
        }
    }

    public IfcStructuralConnection RelatedStructuralConnection
    {
        get
        {
            EnsureLoaded();
            if (refRelatedStructuralConnection == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcStructuralConnection>(refRelatedStructuralConnection);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcStructuralConnection>(this, "RelatedStructuralConnection", value);
            refRelatedStructuralConnection = new Unknown(id);
        }
    }

    public IfcBoundaryCondition AppliedCondition
    {
        get
        {
            EnsureLoaded();
            if (refAppliedCondition == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcBoundaryCondition>(refAppliedCondition);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcBoundaryCondition>(this, "AppliedCondition", value);
            refAppliedCondition = new Unknown(id);
        }
    }

    public IfcStructuralConnectionCondition AdditionalConditions
    {
        get
        {
            EnsureLoaded();
            if (refAdditionalConditions == null)
                {
                    return null;
                }
            return ObjectStore.Get<IfcStructuralConnectionCondition>(refAdditionalConditions);
        }
        set 
        {
            long id = ObjectStore.SetInstanceAttribute<IfcStructuralConnectionCondition>(this, "AdditionalConditions", value);
            refAdditionalConditions = new Unknown(id);
        }
    }

    public IfcAxis2Placement3D ConditionCoordinateSystem
    {
        get
        {
            EnsureLoaded();
            if (refConditionCoordinateSystem == null)
                {
                    return null;
                }
            // The cached placement object, not an id wrapper, is passed back to ObjectStore.Get,
            // matching how the field is filled.
            return ObjectStore.Get<IfcAxis2Placement3D>(refConditionCoordinateSystem);
        }
        set 
        {
            ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "ConditionCoordinateSystem", value);
            // The id returned by SetInstanceAttribute is not kept here because the field holds the
            // object itself.
            refConditionCoordinateSystem = value;
        }
    }

    protected override void LoadValues(DataRow row)
    {
      // Inherited columns are loaded first, then the five reference columns of this level.
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingStructuralMember"))
      {
        val = row.Field<long?>("RelatingStructuralMember");
      }
      if (val != null)
        refRelatingStructuralMember = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedStructuralConnection"))
      {
        val = row.Field<long?>("RelatedStructuralConnection");
      }
      if (val != null)
        refRelatedStructuralConnection = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("AppliedCondition"))
      {
        val = row.Field<long?>("AppliedCondition");
      }
      // When an optional link is absent in the row, the field stays unchanged. On an instance
      // where it was never set, the getter then returns null.
      if (val != null)
        refAppliedCondition = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("AdditionalConditions"))
      {
        val = row.Field<long?>("AdditionalConditions");
      }
      if (val != null)
        refAdditionalConditions = new Unknown(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("ConditionCoordinateSystem"))
      {
        val = row.Field<long?>("ConditionCoordinateSystem");
      }
      // Unlike the four references above, the placement is resolved into an object during loading,
      // so its getter receives the object instead of an id.
      if (val != null)
        refConditionCoordinateSystem = ObjectStore.Get<IfcAxis2Placement3D>(val.Value);
      }
    }
}
}
