/*
 * Base for spatial elements. It adds a long name stored in Attributes and five read-only inverse
 * relation sets: contained elements, servicing systems, referenced elements, and interference in
 * both directions. For each relation whose column exists and holds a value, LoadValues first runs
 * the base loader, then fetches the aggregate from ObjectStore by its id and caches it in a
 * private field. Each getter calls EnsureLoaded, returns null when its field is empty, and
 * otherwise passes the cached aggregate back through ObjectStore.Get. Subclasses such as IfcSpace
 * extend LoadValues and call the base version so that these fields are filled.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSpatialElement : IfcProduct, IfcInterferenceSelect {
		private Aggregate<IfcRelContainedInSpatialStructure> invAggContainsElements;
		private Aggregate<IfcRelServicesBuildings> invAggServicedBySystems;
		private Aggregate<IfcRelReferencedInSpatialStructure> invAggReferencesElements;
		/// <summary>
		/// IsInterferedByElements and InterferesElements share one relation type and differ only in
		/// the column each is read from.
		/// </summary>
		private Aggregate<IfcRelInterferesElements> invAggIsInterferedByElements;
		private Aggregate<IfcRelInterferesElements> invAggInterferesElements;
		public IfcLabel LongName { get => (IfcLabel)(string)(Attributes[@"LongName"]); set => SetAttribute(@"LongName", (string)value); }
		public Aggregate<IfcRelContainedInSpatialStructure> ContainsElements { get { EnsureLoaded(); return invAggContainsElements == null ? null : ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>((IInstance)invAggContainsElements); } }
		public Aggregate<IfcRelServicesBuildings> ServicedBySystems { get { EnsureLoaded(); return invAggServicedBySystems == null ? null : ObjectStore.Get<Aggregate<IfcRelServicesBuildings>>((IInstance)invAggServicedBySystems); } }
		public Aggregate<IfcRelReferencedInSpatialStructure> ReferencesElements { get { EnsureLoaded(); return invAggReferencesElements == null ? null : ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>((IInstance)invAggReferencesElements); } }
		public Aggregate<IfcRelInterferesElements> IsInterferedByElements { get { EnsureLoaded(); return invAggIsInterferedByElements == null ? null : ObjectStore.Get<Aggregate<IfcRelInterferesElements>>((IInstance)invAggIsInterferedByElements); } }
		/// <summary>
		/// Returns null rather than an empty aggregate when the row carried no InterferesElements
		/// value.
		/// </summary>
		public Aggregate<IfcRelInterferesElements> InterferesElements { get { EnsureLoaded(); return invAggInterferesElements == null ? null : ObjectStore.Get<Aggregate<IfcRelInterferesElements>>((IInstance)invAggInterferesElements); } }
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
			var cols = row.Table.Columns;
			// Columns are checked by name because a row may carry only some of them; an absent
			// column or null cell leaves the field as it was.
			if (cols.Contains(@"ContainsElements")) { var invValue = row.Field<long?>(@"ContainsElements"); if (invValue != null) invAggContainsElements = ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>(invValue.Value, false); }
			if (cols.Contains(@"ServicedBySystems")) { var invValue = row.Field<long?>(@"ServicedBySystems"); if (invValue != null) invAggServicedBySystems = ObjectStore.Get<Aggregate<IfcRelServicesBuildings>>(invValue.Value, false); }
			if (cols.Contains(@"ReferencesElements")) { var invValue = row.Field<long?>(@"ReferencesElements"); if (invValue != null) invAggReferencesElements = ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>(invValue.Value, false); }
			if (cols.Contains(@"IsInterferedByElements")) { var invValue = row.Field<long?>(@"IsInterferedByElements"); if (invValue != null) invAggIsInterferedByElements = ObjectStore.Get<Aggregate<IfcRelInterferesElements>>(invValue.Value, false); }
			if (cols.Contains(@"InterferesElements")) { var invValue = row.Field<long?>(@"InterferesElements"); if (invValue != null) invAggInterferesElements = ObjectStore.Get<Aggregate<IfcRelInterferesElements>>(invValue.Value, false); }
		}
	}
}
