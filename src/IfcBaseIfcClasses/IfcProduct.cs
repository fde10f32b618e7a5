/*
 * Gives products a placement, a representation and three read-only relationship lists. Placement
 * and representation are stored as Unknown id wrappers, filled by LoadValues from the row or by
 * setters from the id ObjectStore returns. They are resolved to typed instances on each getter
 * call. The three lists are aggregate handles fetched from ObjectStore during LoadValues. Ports
 * and positioning elements call this LoadValues through base.LoadValues before reading their own
 * columns.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcProduct : IfcObject, IfcProductSelect, IfcSpatialReferenceSelect
	{
		/// <summary>
		/// Only ids are kept here, so the placement and representation are not fetched until their
		/// getters run.
		/// </summary>
		private Unknown refObjectPlacement;
		private Unknown refRepresentation;

		/// <summary>
		/// IfcProduct.ObjectPlacement
		/// </summary>
		public IfcObjectPlacement ObjectPlacement {
			get {
				EnsureLoaded();
				if (refObjectPlacement == null)
					return null;
				return ObjectStore.Get<IfcObjectPlacement>(refObjectPlacement);
			}
			set {
				// The stored id comes back from SetInstanceAttribute. Wrapping it keeps the field
				// in the same form that LoadValues produces from the row.
				var id = ObjectStore.SetInstanceAttribute<IfcObjectPlacement>(this, "ObjectPlacement", value);
				refObjectPlacement = new Unknown(id);
			}
		}
		

		/// <summary>
		/// IfcProduct.Representation
		/// </summary>
		public IfcProductRepresentation Representation {
			get {
				EnsureLoaded();
				if (refRepresentation == null)
					return null;
				// The typed result relies on ObjectStore resolving the wrapped id as an
				// IfcProductRepresentation; the field itself carries no type.
				return ObjectStore.Get<IfcProductRepresentation>(refRepresentation);
			}
			set {
				var id = ObjectStore.SetInstanceAttribute<IfcProductRepresentation>(this, "Representation", value);
				refRepresentation = new Unknown(id);
			}
		}
		

		/// <summary>
		/// This and the two list fields below have no setters and are assigned only in LoadValues.
		/// </summary>
		private Aggregate<IfcRelAssignsToProduct> invAggReferencedBy;

		/// <summary>
		/// IInstance that represents IfcProduct.ReferencedBy.
		/// </summary>
		public Aggregate<IfcRelAssignsToProduct> ReferencedBy {
			get {
				EnsureLoaded();
				if (invAggReferencedBy == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelAssignsToProduct>>(invAggReferencedBy);
			}
		}
		

		private Aggregate<IfcRelPositions> invAggPositionedRelativeTo;

		/// <summary>
		/// IInstance that represents IfcProduct.PositionedRelativeTo.
		/// </summary>
		public Aggregate<IfcRelPositions> PositionedRelativeTo {
			get {
				EnsureLoaded();
				if (invAggPositionedRelativeTo == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelPositions>>(invAggPositionedRelativeTo);
			}
		}
		

		private Aggregate<IfcRelReferencedInSpatialStructure> invAggReferencedInStructures;

		/// <summary>
		/// IInstance that represents IfcProduct.ReferencedInStructures.
		/// </summary>
		public Aggregate<IfcRelReferencedInSpatialStructure> ReferencedInStructures {
			get {
				EnsureLoaded();
				if (invAggReferencedInStructures == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>(invAggReferencedInStructures);
			}
		}
		
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// Both references are wrapped without a store lookup, unlike the list
						// handles below, which are fetched from ObjectStore at once.
						var cols = row.Table.Columns; long? refIdObjectPlacement=null; if (cols.Contains("ObjectPlacement")) { refIdObjectPlacement = row.Field<long?>("ObjectPlacement"); } if (refIdObjectPlacement != null) { refObjectPlacement = new Unknown((long)refIdObjectPlacement); }
						var cols1 = row.Table.Columns; long? refIdRepresentation=null; if (cols1.Contains("Representation")) { refIdRepresentation = row.Field<long?>("Representation"); } if (refIdRepresentation != null) { refRepresentation = new Unknown((long)refIdRepresentation); }
						// Example: a row whose ReferencedBy cell is null and which has no
						// PositionedRelativeTo column leaves both handles unassigned. On a fresh
						// instance, both getters then return null.
						var cols2 = row.Table.Columns; long? aggIdReferencedBy=null; if (cols2.Contains("ReferencedBy")) { aggIdReferencedBy = row.Field<long?>("ReferencedBy"); } 
			if (aggIdReferencedBy !=null) { invAggReferencedBy = ObjectStore.Get<Aggregate<IfcRelAssignsToProduct>>((long)aggIdReferencedBy, false, null); }
						var cols3 = row.Table.Columns; long? aggIdPositionedRelativeTo=null; if (cols3.Contains("PositionedRelativeTo")) { aggIdPositionedRelativeTo = row.Field<long?>("PositionedRelativeTo"); } 
			if (aggIdPositionedRelativeTo !=null) { invAggPositionedRelativeTo = ObjectStore.Get<Aggregate<IfcRelPositions>>((long)aggIdPositionedRelativeTo, false, null); }
						var cols4 = row.Table.Columns; long? aggIdReferencedInStructures=null; if (cols4.Contains("ReferencedInStructures")) { aggIdReferencedInStructures = row.Field<long?>("ReferencedInStructures"); } 
			if (aggIdReferencedInStructures !=null) { invAggReferencedInStructures = ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>((long)aggIdReferencedInStructures, false, null); }

		}
	}
	// IFCPRODUCT

}
