/*
 * Group that exposes two read-only inverse relationship lists, one typed as building service
 * relations and one as spatial structure references. Neither list has a setter. LoadValues fills
 * each cached aggregate from its id column, and each getter calls EnsureLoaded, returns null when
 * nothing was loaded, and otherwise resolves the aggregate through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSystem : IfcGroup
	{
		private Aggregate<IfcRelServicesBuildings> invAggServicesBuildings;
		private Aggregate<IfcRelReferencedInSpatialStructure> invAggServicesFacilities;

		public  Aggregate<IfcRelServicesBuildings> ServicesBuildings
		{
			get
			{
				// Null here means no ServicesBuildings id was loaded; it is not returned as an
				// empty list.
				EnsureLoaded();
				if (invAggServicesBuildings == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelServicesBuildings>>(invAggServicesBuildings);
			}
		}
		public  Aggregate<IfcRelReferencedInSpatialStructure> ServicesFacilities
		{
			get
			{
				EnsureLoaded();
				if (invAggServicesFacilities == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>(invAggServicesFacilities);
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> ServicesBuildings_AggregateID = null;
			// The column check lets rows from tables without these columns load without error.
			if (columns.Contains("ServicesBuildings"))
				ServicesBuildings_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("ServicesBuildings");
			if (ServicesBuildings_AggregateID.HasValue)
				invAggServicesBuildings = ObjectStore.Get<Aggregate<IfcRelServicesBuildings>>(ServicesBuildings_AggregateID.Value, false, null);
			System.Nullable<long> ServicesFacilities_AggregateID = null;
			if (columns.Contains("ServicesFacilities"))
				ServicesFacilities_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("ServicesFacilities");
			if (ServicesFacilities_AggregateID.HasValue)
				invAggServicesFacilities = ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>(ServicesFacilities_AggregateID.Value, false, null);
		}
	}
}
