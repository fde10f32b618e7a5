/*
 * Adds two read-only relationship lists to a positioning product: the
 * IfcRelContainedInSpatialStructure and IfcRelPositions relations. LoadValues runs the IfcProduct
 * loading first, then reads both aggregate ids from the row and fetches their handles from
 * ObjectStore. The getters call EnsureLoaded and return null for any list with no id.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPositioningElement.
	/// </summary>
	public abstract class IfcPositioningElement : IfcProduct
	{
		private Aggregate<IfcRelContainedInSpatialStructure> invAggContainedInStructure;
		private Aggregate<IfcRelPositions> invAggPositions;

		/// <summary>
		/// IInstance that represents IfcPositioningElement.ContainedInStructure.
		/// </summary>
		public Aggregate<IfcRelContainedInSpatialStructure> ContainedInStructure {
			get {
				EnsureLoaded();
				if (invAggContainedInStructure == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>(invAggContainedInStructure);
			}
		}
		

		/// <summary>
		/// IInstance that represents IfcPositioningElement.Positions.
		/// </summary>
		public Aggregate<IfcRelPositions> Positions {
			get {
				EnsureLoaded();
				if (invAggPositions == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelPositions>>(invAggPositions);
			}
		}
		
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// A missing column and a null value are handled alike: the field is left
						// as it was, so the getter returns null if it was never assigned.
						var cols = row.Table.Columns; long? aggIdContainedInStructure=null; if (cols.Contains("ContainedInStructure")) { aggIdContainedInStructure = row.Field<long?>("ContainedInStructure"); } 
			if (aggIdContainedInStructure !=null) { invAggContainedInStructure = ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>((long)aggIdContainedInStructure, false, null); }
						var cols1 = row.Table.Columns; long? aggIdPositions=null; if (cols1.Contains("Positions")) { aggIdPositions = row.Field<long?>("Positions"); } 
			if (aggIdPositions !=null) { invAggPositions = ObjectStore.Get<Aggregate<IfcRelPositions>>((long)aggIdPositions, false, null); }

		}
	}
	// IFCPOSITIONINGELEMENT

}
