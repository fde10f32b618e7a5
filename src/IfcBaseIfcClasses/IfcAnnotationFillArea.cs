using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A filled and closed area or hatched pattern of arbitrary curved boundery.
	/// </summary>
	/// <remarks>
	///  The outer boundary curve and all inner boundary curves together represent a planar (convex or non convex) curved area with holes and self intersecting boundaries in 3 dimensional global or local Cartesian terms. In case of planar areas all the x- y- and even z-coordinates must all lie in the same plane. Boundary curves must define a closed curve. The outer boundary curve defines the bounding face of the area, all inner boundary curves (matrix or list) define holes of the area. 
	/// </remarks>
	public class IfcAnnotationFillArea : IfcGeometricRepresentationItem
	{
		/// <summary>
		///  The outer boundary curve of the area.
		/// </summary>
		/// <value>
		/// An outer boundary OF IfcCurve defines the extent of the area. Inner boundaries define the holes of this area. 
		/// </value>
		private Unknown refOuterBoundary;
		/// <summary>
		///  The outer boundary curve of the area.
		/// </summary>
		/// <value>
		/// An outer boundary OF IfcCurve defines the extent of the area. Inner boundaries define the holes of this area. 
		/// </value>
		public IfcCurve OuterBoundary 
		{
			// EnsureLoaded runs before the null test, so the id wrapper reflects the stored row.
			get
			{
				this.EnsureLoaded();
				if (refOuterBoundary == null)
				{
					return null;
				}
				// Only an id wrapper is cached; the concrete curve subtype is resolved by the
				// store on every read.
				return ObjectStore.Get<IfcCurve>(refOuterBoundary);
			}
			set 
			{
				// The cache keeps the id the store returns, not the passed curve. The store write
				// happens first, so a throw leaves the old reference.
				long instId = ObjectStore.SetInstanceAttribute(this, "OuterBoundary", value);
				refOuterBoundary = value == null ? null : new Unknown(instId);
			}
		}

		/// <summary>
		///  The aggregation relationship used to link an optional list of the inner boundaries to an area. This enables the area to define holes in an area.
		/// </summary>
		/// <value>
		///  The coordinates of the inner boundaries are defined in the same two dimensional coordinate system established for the IfcAnnotationFillArea.OuterBoundary.
		/// </value>
		private Aggregate<IfcCurve> aggInnerBoundaries;
		/// <summary>
		///  The aggregation relationship used to link an optional list of the inner boundaries to an area. This enables the area to define holes in an area.
		/// </summary>
		/// <value>
		///  The coordinates of the inner boundaries are defined in the same two dimensional coordinate system established for the IfcAnnotationFillArea.OuterBoundary.
		/// </value>
		public Aggregate<IfcCurve> InnerBoundaries 
		{
			// The getter returns null rather than an empty aggregate when there are no inner
			// boundaries.
			get
			{
				this.EnsureLoaded();
				if (aggInnerBoundaries == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcCurve>>(aggInnerBoundaries);
			}
			set 
			{
				// The store is written before the cached aggregate, so a failed write leaves the
				// old value cached.
				ObjectStore.SetAggregateAttribute(this, "InnerBoundaries", value);
				aggInnerBoundaries = value;
			}
		}

		/// <summary>
		/// This loads the outer boundary as an id wrapper and the inner boundaries as a resolved
		/// aggregate, each only if its column exists.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cs = row.Table.Columns;
			long? refOuterBoundaryId = null;
			if (cs.Contains("OuterBoundary"))
			{
				refOuterBoundaryId = row.Field<long?>("OuterBoundary");
			}
			// A null id leaves the current outer boundary untouched.
			if (refOuterBoundaryId.HasValue)
			{
				refOuterBoundary = new Unknown(refOuterBoundaryId.Value);
			}
			long? aggInnerBoundariesId = null;
			if (cs.Contains("InnerBoundaries"))
			{
				aggInnerBoundariesId = row.Field<long?>("InnerBoundaries");
			}
			// A null id leaves the current inner boundaries untouched.
			if (aggInnerBoundariesId.HasValue)
			{
				aggInnerBoundaries = ObjectStore.Get<Aggregate<IfcCurve>>(aggInnerBoundariesId.Value, false, null);
			}
		}
	}
}
