/*
 * Maps a structural analysis model onto the object store using two reference styles side by side.
 * OrientationOf2DPlane and the LoadedBy and HasResults aggregates keep the resolved object in
 * their field, set either by the setter or by ObjectStore.Get during LoadValues. SharedPlacement
 * keeps only an id wrapped in Unknown. Every getter calls EnsureLoaded, returns null while its
 * field is unset, and otherwise asks ObjectStore for the object.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralAnalysisModel : IfcSystem
	{
		private IfcAxis2Placement3D refOrientationOf2DPlane = null;

		private Aggregate<IfcStructuralLoadGroup> aggLoadedBy = null;

		private Aggregate<IfcStructuralResultGroup> aggHasResults = null;

		private Unknown refSharedPlacement = null;

		public IfcAnalysisModelTypeEnum PredefinedType
		{
			get
			{
				// Only an exact enum member name or an already typed value is used; everything
				// else falls back to IN_PLANE_LOADING_2D.
				object obj = base.Attributes["PredefinedType"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcAnalysisModelTypeEnum), obj))
				{
					return (IfcAnalysisModelTypeEnum)System.Enum.Parse(typeof(IfcAnalysisModelTypeEnum), (string)obj);
				}
				if (obj is IfcAnalysisModelTypeEnum)
				{
					return (IfcAnalysisModelTypeEnum)obj;
				}
				return IfcAnalysisModelTypeEnum.IN_PLANE_LOADING_2D;
			}
			set
			{
				this.SetAttribute<IfcAnalysisModelTypeEnum>("PredefinedType", value);
			}
		}

		public IfcAxis2Placement3D OrientationOf2DPlane
		{
			get
			{
				base.EnsureLoaded();
				if (this.refOrientationOf2DPlane == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcAxis2Placement3D>(this.refOrientationOf2DPlane);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "OrientationOf2DPlane", value);
				// The field holds the passed object itself, so assigning null makes the getter
				// return null again.
				this.refOrientationOf2DPlane = value;
			}
		}

		public Aggregate<IfcStructuralLoadGroup> LoadedBy
		{
			get
			{
				base.EnsureLoaded();
				if (this.aggLoadedBy == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcStructuralLoadGroup>>(this.aggLoadedBy);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcStructuralLoadGroup>(this, "LoadedBy", value);
				this.aggLoadedBy = value;
			}
		}

		public Aggregate<IfcStructuralResultGroup> HasResults
		{
			get
			{
				base.EnsureLoaded();
				if (this.aggHasResults == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcStructuralResultGroup>>(this.aggHasResults);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcStructuralResultGroup>(this, "HasResults", value);
				this.aggHasResults = value;
			}
		}

		public IfcObjectPlacement SharedPlacement
		{
			get
			{
				base.EnsureLoaded();
				if (this.refSharedPlacement == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcObjectPlacement>(this.refSharedPlacement);
			}
			set
			{
				// Unlike the typed references above, the returned id is wrapped in a new Unknown,
				// which is non-null even when value is null.
				long num2 = ObjectStore.SetInstanceAttribute<IfcObjectPlacement>(this, "SharedPlacement", value);
				this.refSharedPlacement = new Unknown(num2);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			// The base row is loaded first so inherited attributes are filled before this type's
			// columns.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			// Each column is optional: a missing column or a DBNull value leaves the field as it
			// was, which is null for a fresh instance.
			long? num = null;
			if (columns.Contains("OrientationOf2DPlane"))
			{
				num = row.Field<long?>("OrientationOf2DPlane");
			}
			if (num.HasValue)
			{
				// Fetched as a typed object at load time, the same form the setter stores.
				this.refOrientationOf2DPlane = ObjectStore.Get<IfcAxis2Placement3D>(num.Value, false, null);
			}
			long? num2 = null;
			if (columns.Contains("LoadedBy"))
			{
				num2 = row.Field<long?>("LoadedBy");
			}
			if (num2.HasValue)
			{
				this.aggLoadedBy = ObjectStore.Get<Aggregate<IfcStructuralLoadGroup>>(num2.Value, false, null);
			}
			long? num3 = null;
			if (columns.Contains("HasResults"))
			{
				num3 = row.Field<long?>("HasResults");
			}
			if (num3.HasValue)
			{
				this.aggHasResults = ObjectStore.Get<Aggregate<IfcStructuralResultGroup>>(num3.Value, false, null);
			}
			long? num4 = null;
			if (columns.Contains("SharedPlacement"))
			{
				num4 = row.Field<long?>("SharedPlacement");
			}
			if (num4.HasValue)
			{
				this.refSharedPlacement = new Unknown(num4.Value);
			}
		}

		public IfcStructuralAnalysisModel()
		{
		}
	}
}
