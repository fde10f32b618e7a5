/*
 * Describes a geometric representation context. Dimension and precision live in the Attributes
 * store, the world coordinate system and true-north direction are cached references, and two
 * read-only collections are cached aggregates. LoadValues fills the cached fields from id columns.
 * Each getter calls EnsureLoaded, returns null for an unset field, and otherwise resolves the
 * field through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcGeometricRepresentationContext : IfcRepresentationContext, IfcCoordinateReferenceSystemSelect, IInstance
	{
		public IfcDimensionCount CoordinateSpaceDimension
		{
			// Unboxes to int?, so the stored value must be a boxed int or null; any other type
			// throws InvalidCastException.
			get { return (IfcDimensionCount)(int?)(Attributes["CoordinateSpaceDimension"]); }
			set { SetAttribute("CoordinateSpaceDimension", (int?)value); }
		}

		public IfcReal Precision
		{
			get { return (IfcReal)(double?)(Attributes["Precision"]); }
			set { SetAttribute("Precision", (double?)value); }
		}

		/// <summary>
		/// Typed as IInstance because it holds either a placement assigned through the setter or an
		/// Unknown id wrapper made by LoadValues.
		/// </summary>
		private IInstance refWorldCoordinateSystem;
	
		public IfcAxis2Placement WorldCoordinateSystem
		{
			get
			{
				EnsureLoaded();

				if (refWorldCoordinateSystem == null)
					return null;

				// Uses the untyped ObjectStore.Get and casts the result because the field may hold
				// an Unknown; a result that is not an IfcAxis2Placement throws
				// InvalidCastException.
				return (IfcAxis2Placement) ObjectStore.Get(refWorldCoordinateSystem);
			}
			
			set 
			{
				// The value is cast to Instance for the non-generic call, so a placement that is
				// not an Instance throws before anything is stored.
				ObjectStore.SetInstanceAttribute(this, "WorldCoordinateSystem", (Instance)value);
				refWorldCoordinateSystem = value;
			}
		}

		private IfcDirection refTrueNorth;
	
		public IfcDirection TrueNorth
		{
			get
			{
				EnsureLoaded();

				if (refTrueNorth == null)
					return null;

				return ObjectStore.Get<IfcDirection>(refTrueNorth);
			}
			
			set 
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "TrueNorth", value);
				refTrueNorth = value;
			}
		}

		/// <summary>
		/// No setter exists for this collection or the next one; their fields are filled only by
		/// LoadValues from the matching columns.
		/// </summary>
		private Aggregate<IfcGeometricRepresentationSubContext> invAggHasSubContexts;
	
		public Aggregate<IfcGeometricRepresentationSubContext> HasSubContexts
		{
			get
			{
				EnsureLoaded();

				if (invAggHasSubContexts == null)
					return null;

				return ObjectStore.Get<Aggregate<IfcGeometricRepresentationSubContext>>(invAggHasSubContexts);
			}
		}

		private Aggregate<IfcCoordinateOperation> invAggHasCoordinateOperation;
	
		public Aggregate<IfcCoordinateOperation> HasCoordinateOperation
		{
			get
			{
				EnsureLoaded();

				if (invAggHasCoordinateOperation == null)
					return null;

				return ObjectStore.Get<Aggregate<IfcCoordinateOperation>>(invAggHasCoordinateOperation);
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			if (cols.Contains("WorldCoordinateSystem"))
			{
				var value = row.Field<long?>("WorldCoordinateSystem");
				if (value != null)
					refWorldCoordinateSystem = new Unknown((long)value);
			}
		
			if (cols.Contains("TrueNorth"))
			{
				var value = row.Field<long?>("TrueNorth");
				if (value != null)
					refTrueNorth = ObjectStore.Get<IfcDirection>((long) value, false);
			}
		
			if (cols.Contains("HasSubContexts"))
			{
				var value = row.Field<long?>("HasSubContexts");
				if (value != null)
					invAggHasSubContexts = ObjectStore.Get<Aggregate<IfcGeometricRepresentationSubContext>>((long) value, false);
			}
		
			if (cols.Contains("HasCoordinateOperation"))
			{
				var value = row.Field<long?>("HasCoordinateOperation");
				if (value != null)
					invAggHasCoordinateOperation = ObjectStore.Get<Aggregate<IfcCoordinateOperation>>((long) value, false);
			}
        }
	}
}
