/*
 * Gives a port read-only access to three relationship lists: the IfcRelConnectsPortToElement
 * relations it is contained in, and the IfcRelConnectsPorts relations it is connected from and to.
 * LoadValues copies the aggregate ids from a data row and fetches their handles from ObjectStore.
 * Each getter calls EnsureLoaded and resolves its handle, returning null when no id was loaded.
 * There are no setters, so within this class these lists are assigned only by LoadValues.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPort.
	/// </summary>
	public abstract class IfcPort : IfcProduct
	{
		/// <summary>
		/// These fields are assigned only in LoadValues and are never cleared there. A later call
		/// whose row has no id for a list keeps that list's earlier handle.
		/// </summary>
		private Aggregate<IfcRelConnectsPortToElement> invAggContainedIn;
		private Aggregate<IfcRelConnectsPorts> invAggConnectedFrom;
		private Aggregate<IfcRelConnectsPorts> invAggConnectedTo;

		/// <summary>
		/// IInstance that represents IfcPort.ContainedIn.
		/// </summary>
		public Aggregate<IfcRelConnectsPortToElement> ContainedIn {
			get {
				EnsureLoaded();
				if (invAggContainedIn == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelConnectsPortToElement>>(invAggContainedIn);
			}
		}
		

		/// <summary>
		/// IInstance that represents IfcPort.ConnectedFrom.
		/// </summary>
		public Aggregate<IfcRelConnectsPorts> ConnectedFrom {
			get {
				EnsureLoaded();
				if (invAggConnectedFrom == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelConnectsPorts>>(invAggConnectedFrom);
			}
		}
		

		/// <summary>
		/// IInstance that represents IfcPort.ConnectedTo.
		/// </summary>
		public Aggregate<IfcRelConnectsPorts> ConnectedTo {
			get {
				EnsureLoaded();
				if (invAggConnectedTo == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelConnectsPorts>>(invAggConnectedTo);
			}
		}
		
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// ContainedIn, ConnectedFrom and ConnectedTo are read in that order, after
						// the IfcProduct columns handled by base.LoadValues.
						var cols = row.Table.Columns; long? aggIdContainedIn=null; if (cols.Contains("ContainedIn")) { aggIdContainedIn = row.Field<long?>("ContainedIn"); } 
			if (aggIdContainedIn !=null) { invAggContainedIn = ObjectStore.Get<Aggregate<IfcRelConnectsPortToElement>>((long)aggIdContainedIn, false, null); }
						var cols1 = row.Table.Columns; long? aggIdConnectedFrom=null; if (cols1.Contains("ConnectedFrom")) { aggIdConnectedFrom = row.Field<long?>("ConnectedFrom"); } 
			if (aggIdConnectedFrom !=null) { invAggConnectedFrom = ObjectStore.Get<Aggregate<IfcRelConnectsPorts>>((long)aggIdConnectedFrom, false, null); }
						var cols2 = row.Table.Columns; long? aggIdConnectedTo=null; if (cols2.Contains("ConnectedTo")) { aggIdConnectedTo = row.Field<long?>("ConnectedTo"); } 
			if (aggIdConnectedTo !=null) { invAggConnectedTo = ObjectStore.Get<Aggregate<IfcRelConnectsPorts>>((long)aggIdConnectedTo, false, null); }

		}
	}
	// IFCPORT

}
