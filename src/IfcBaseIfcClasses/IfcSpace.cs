/*
 * Describes a space. Its predefined type and elevation with flooring live in Attributes, while two
 * read-only inverse relation sets, HasCoverings and BoundedBy, are held as aggregate references.
 * LoadValues runs the base loader first and then picks up those references from the row. The
 * getters call EnsureLoaded and return null when no reference was found.
 */
using System;
using System.Data.Common;
using System.Reflection;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcSpace : IfcSpatialStructureElement, IfcSpaceBoundarySelect {
		/// <summary>
		/// Set only by LoadValues; there is no setter, so these relation sets cannot be assigned
		/// through this class.
		/// </summary>
		private Aggregate<IfcRelCoversSpaces> invAggHasCoverings;
		private Aggregate<IfcRelSpaceBoundary> invAggBoundedBy;
		public IfcSpaceTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcSpaceTypeEnum),raw)) return (IfcSpaceTypeEnum)Enum.Parse(typeof(IfcSpaceTypeEnum),(string)raw);
						if (raw is IfcSpaceTypeEnum) return (IfcSpaceTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
		public IfcLengthMeasure ElevationWithFlooring { get => (IfcLengthMeasure)(double?)(Attributes[@"ElevationWithFlooring"]); set => SetAttribute(@"ElevationWithFlooring", (double?)value); }
		public Aggregate<IfcRelCoversSpaces> HasCoverings { get { EnsureLoaded(); return invAggHasCoverings == null ? null : ObjectStore.Get<Aggregate<IfcRelCoversSpaces>>((IInstance)invAggHasCoverings); } }
		public Aggregate<IfcRelSpaceBoundary> BoundedBy { get { EnsureLoaded(); return invAggBoundedBy == null ? null : ObjectStore.Get<Aggregate<IfcRelSpaceBoundary>>((IInstance)invAggBoundedBy); } }
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
			var cols = row.Table.Columns;
			// Only a present, non-null column replaces the field; otherwise the field keeps its
			// previous value.
			if (cols.Contains(@"HasCoverings")) { var invValue = row.Field<long?>(@"HasCoverings"); if (invValue != null) invAggHasCoverings = ObjectStore.Get<Aggregate<IfcRelCoversSpaces>>(invValue.Value, false); }
			if (cols.Contains(@"BoundedBy")) { var invValue = row.Field<long?>(@"BoundedBy"); if (invValue != null) invAggBoundedBy = ObjectStore.Get<Aggregate<IfcRelSpaceBoundary>>(invValue.Value, false); }
		}
	}
}
