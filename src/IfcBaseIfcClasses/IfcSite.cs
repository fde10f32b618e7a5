/*
 * Holds a site's reference elevation, land title number, latitude, longitude and postal address.
 * The two scalar values are read from and written to Attributes. The three object references are
 * kept in private fields, which LoadValues fills from a data row and the setters overwrite. Each
 * reference getter calls EnsureLoaded before reading its field and returns null when no reference
 * is held.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcSite : IfcSpatialStructureElement {
		/// <summary>
		/// Cached references set by LoadValues or by the property setters; null means the row had
		/// no value and none was assigned.
		/// </summary>
		private IfcCompoundPlaneAngleMeasure refAggRefLatitude;
		private IfcCompoundPlaneAngleMeasure refAggRefLongitude;
		private IfcPostalAddress refSiteAddress;
		public IfcLengthMeasure RefElevation { get => (IfcLengthMeasure)(double?)(Attributes[@"RefElevation"]); set => SetAttribute(@"RefElevation", (double?)value); }
		public IfcLabel LandTitleNumber { get => (IfcLabel)(string)(Attributes[@"LandTitleNumber"]); set => SetAttribute(@"LandTitleNumber", (string)value); }
		/// <summary>
		/// Latitude and longitude are written through SetAggregateAttribute, while SiteAddress uses
		/// SetInstanceAttribute; each setter updates the store before the local field.
		/// </summary>
		public IfcCompoundPlaneAngleMeasure RefLatitude { get { EnsureLoaded(); return refAggRefLatitude == null ? null : ObjectStore.Get<IfcCompoundPlaneAngleMeasure>((IInstance)refAggRefLatitude); } set { ObjectStore.SetAggregateAttribute<int?>(this, @"RefLatitude", value); refAggRefLatitude = value; } }
		public IfcCompoundPlaneAngleMeasure RefLongitude { get { EnsureLoaded(); return refAggRefLongitude == null ? null : ObjectStore.Get<IfcCompoundPlaneAngleMeasure>((IInstance)refAggRefLongitude); } set { ObjectStore.SetAggregateAttribute<int?>(this, @"RefLongitude", value); refAggRefLongitude = value; } }
		public IfcPostalAddress SiteAddress { get { EnsureLoaded(); return refSiteAddress == null ? null : ObjectStore.Get<IfcPostalAddress>((IInstance)refSiteAddress); } set { ObjectStore.SetInstanceAttribute(this, @"SiteAddress", value); refSiteAddress = value; } }
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
			var cols = row.Table.Columns;
			// A missing column or a null cell leaves the field untouched, so an earlier value
			// survives a row that lacks it.
			if (cols.Contains(@"RefLatitude")) { var refValue = row.Field<long?>(@"RefLatitude"); if (refValue.HasValue) refAggRefLatitude = ObjectStore.Get<IfcCompoundPlaneAngleMeasure>(refValue.Value, false); }
			if (cols.Contains(@"RefLongitude")) { var refValue = row.Field<long?>(@"RefLongitude"); if (refValue.HasValue) refAggRefLongitude = ObjectStore.Get<IfcCompoundPlaneAngleMeasure>(refValue.Value, false); }
			if (cols.Contains(@"SiteAddress")) { var refValue = row.Field<long?>(@"SiteAddress"); if (refValue.HasValue) refSiteAddress = ObjectStore.Get<IfcPostalAddress>(refValue.Value, false); }
		}
	}
}
