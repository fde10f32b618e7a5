using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Plane bounded by an outer curve and optional inner curves. OuterBoundary is held as an
	/// Unknown handle because the concrete curve subtype is not known when the row is read.
	/// </summary>
	public class IfcCurveBoundedPlane : Ifc.Base.IfcClasses.IfcBoundedSurface
	{
		private Ifc.Base.IfcClasses.IfcPlane refBasisSurface;
		private Ifc.Base.Unknown refOuterBoundary;
		private Aggregate<IfcCurve> aggInnerBoundaries;

		public IfcPlane BasisSurface
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refBasisSurface == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcPlane>(refBasisSurface); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "BasisSurface", value); refBasisSurface = value; }
		}

		public IfcCurve OuterBoundary
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refOuterBoundary == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcCurve>(refOuterBoundary); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "OuterBoundary", value); refOuterBoundary = new Ifc.Base.Unknown(OwningInstanceId); }
		}

		public Aggregate<IfcCurve> InnerBoundaries
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (aggInnerBoundaries == null) return null; return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcCurve>>(aggInnerBoundaries); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetAggregateAttribute(this, "InnerBoundaries", value); aggInnerBoundaries = value; }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("BasisSurface")) referencedId = row.Field<long?>("BasisSurface");
			if (referencedId.HasValue) refBasisSurface = ObjectStore.Get<IfcPlane>(referencedId.Value, false);
			referencedId = null;
			if(columns.Contains("OuterBoundary")) referencedId = row.Field<long?>("OuterBoundary");
			// Only the id is wrapped here. The curve itself is fetched later, when the property is
			// read.
			if (referencedId.HasValue) refOuterBoundary = new Unknown(referencedId.Value);
			long? aggregationId;
			aggregationId = null;
			if(columns.Contains("InnerBoundaries")) aggregationId = row.Field<long?>("InnerBoundaries");
			// Aggregates are fetched by id in the same way as references, with the same false
			// argument.
			if (aggregationId.HasValue) aggInnerBoundaries = ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcCurve>>(aggregationId.Value, false);
		}

	}
}
