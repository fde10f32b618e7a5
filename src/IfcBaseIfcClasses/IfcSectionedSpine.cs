/*
 * Describes a geometric item made of a spine curve and two lists, the cross-section profiles and
 * their placements, each kept behind a backing field and resolved through ObjectStore. A getter
 * runs EnsureLoaded and then returns null or what the store gives back for the field. A setter
 * first records the new value with the store and then updates the field. LoadValues fills the same
 * three fields from a spreadsheet row, so the getters work the same way whether the values were
 * set in code or read from a sheet.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSectionedSpine
	/// </summary>
	public partial class IfcSectionedSpine : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Holds an Unknown built from an id, not the curve itself, so every read of SpineCurve
		/// fetches the IfcCompositeCurve again through ObjectStore.Get.
		/// </summary>
		private Unknown refSpineCurve;
		[DataMember(Order = 0)]
		public IfcCompositeCurve SpineCurve
		{
			get
			{
				EnsureLoaded();
				if (this.refSpineCurve == null) { return null; }
				return ObjectStore.Get<IfcCompositeCurve>(this.refSpineCurve);
			}
			set
			{
				// The field keeps the id that the store returns, wrapped in a new Unknown, instead
				// of the assigned curve object.
				long newExpressID = ObjectStore.SetInstanceAttribute<IfcCompositeCurve>(this, "SpineCurve", value);
				this.refSpineCurve = new Unknown(newExpressID);
			}
		}

		private Aggregate<IfcProfileDef> aggCrossSections;
		public Aggregate<IfcProfileDef> CrossSections
		{
			get
			{
				EnsureLoaded();
				if (this.aggCrossSections == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcProfileDef>>(this.aggCrossSections);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcProfileDef>(this, "CrossSections", value);
				// Unlike SpineCurve, the aggregate passed in is kept as it is, so assigning null
				// makes the getter return null again.
				this.aggCrossSections = value;
			}
		}

		private Aggregate<IfcAxis2Placement3D> aggCrossSectionPositions;
		public Aggregate<IfcAxis2Placement3D> CrossSectionPositions
		{
			get
			{
				EnsureLoaded();
				if (this.aggCrossSectionPositions == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcAxis2Placement3D>>(this.aggCrossSectionPositions);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcAxis2Placement3D>(this, "CrossSectionPositions", value);
				this.aggCrossSectionPositions = value;
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Base columns load first. A column that is missing from the table, or that holds
			// DBNull (which Field<long?> turns into null), leaves the matching field as it was.
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			if (cols.Contains("SpineCurve"))
			{
				long? ptrSpineCurve = row.Field<long?>("SpineCurve");
				if (ptrSpineCurve.HasValue)
				{
					this.refSpineCurve = new Unknown(ptrSpineCurve.Value);
				}
			}

			if (cols.Contains("CrossSections"))
			{
				long? ptrCrossSections = row.Field<long?>("CrossSections");
				if (ptrCrossSections.HasValue)
				{
					// The aggregate is fetched from the store while loading, whereas the spine
					// curve above stays an Unknown holding the id until SpineCurve is read.
					this.aggCrossSections = ObjectStore.Get<Aggregate<IfcProfileDef>>(ptrCrossSections.Value);
				}
			}

			if (cols.Contains("CrossSectionPositions"))
			{
				long? ptrCrossSectionPositions = row.Field<long?>("CrossSectionPositions");
				if (ptrCrossSectionPositions.HasValue)
				{
					this.aggCrossSectionPositions = ObjectStore.Get<Aggregate<IfcAxis2Placement3D>>(ptrCrossSectionPositions.Value);
				}
			}
		}
		
		public IfcSectionedSpine() {}
	}
}
