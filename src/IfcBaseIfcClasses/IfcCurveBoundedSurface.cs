using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Surface trimmed by boundary curves. The basis surface may be any surface subtype, so it is
	/// kept as an Unknown id.
	/// </summary>
	public class IfcCurveBoundedSurface : Ifc.Base.IfcClasses.IfcBoundedSurface
	{
		private Unknown refBasisSurface;
		private Aggregate<Ifc.Base.IfcClasses.IfcBoundaryCurve> aggBoundaries;


		public IfcBoolean ImplicitOuter
		{
			// The bool? cast fails if the stored value is not a bool or null.
			get { return (IfcBoolean)((bool?)Attributes["ImplicitOuter"]); }
			set { SetAttribute("ImplicitOuter", (bool?)value); }
		}

		public IfcSurface BasisSurface
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refBasisSurface == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcSurface>(refBasisSurface); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "BasisSurface", value); refBasisSurface = new Unknown(OwningInstanceId); }
		}

		public Aggregate<Ifc.Base.IfcClasses.IfcBoundaryCurve> Boundaries
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (aggBoundaries == null) return null; return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcBoundaryCurve>>(aggBoundaries); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetAggregateAttribute(this, "Boundaries", value); aggBoundaries = value; }
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("BasisSurface")) referencedId = row.Field<long?>("BasisSurface");
			// The basis surface is left unresolved while loading, so loading a row never depends
			// on which subtype the referenced surface has.
			if (referencedId.HasValue) refBasisSurface = new Unknown(referencedId.Value);
			long? aggregationId;
			aggregationId = null;
			if(columns.Contains("Boundaries")) aggregationId = row.Field<long?>("Boundaries");
			// A missing or null Boundaries column leaves the aggregate null, so the property then
			// returns null.
			if (aggregationId.HasValue) aggBoundaries = ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcBoundaryCurve>>(aggregationId.Value, false);
		}
	}
}
