/*
 * Describes a surface built from a directrix curve, a list of linear placements and a list of
 * profiles, with each stored as a backing field that ObjectStore resolves. Reads call
 * EnsureLoaded, return null for an empty field and otherwise ask the store. Writes register the
 * value with the store before they change the field. LoadValues reads the same three attributes
 * from a spreadsheet row after the base class has loaded its own columns.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSectionedSurface
	/// </summary>
	public partial class IfcSectionedSurface : IfcSurface
	{
		/// <summary>
		/// Stores only an Unknown made from the directrix id. Directrix asks ObjectStore.Get for an
		/// IfcCurve on every read.
		/// </summary>
		private Unknown refDirectrix;
		[DataMember(Order = 0)]
		public IfcCurve Directrix
		{
			get
			{
				EnsureLoaded();
				if (this.refDirectrix == null) { return null; }
				return ObjectStore.Get<IfcCurve>(this.refDirectrix);
			}
			set
			{
				// Keeps the id returned by SetInstanceAttribute rather than the curve, so reads
				// and writes both go through the store.
				long newExpressID = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "Directrix", value);
				this.refDirectrix = new Unknown(newExpressID);
			}
		}

		private Aggregate<IfcAxis2PlacementLinear> aggCrossSectionPositions;
		public Aggregate<IfcAxis2PlacementLinear> CrossSectionPositions
		{
			get
			{
				EnsureLoaded();
				if (this.aggCrossSectionPositions == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcAxis2PlacementLinear>>(this.aggCrossSectionPositions);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcAxis2PlacementLinear>(this, "CrossSectionPositions", value);
				// The aggregate object is stored directly, so its identity is kept between set and
				// get.
				this.aggCrossSectionPositions = value;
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
				this.aggCrossSections = value;
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Each attribute is optional in the row. If the column is absent or its cell is null,
			// the field keeps its previous value, so a partial sheet cannot clear a value that is
			// already set.
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			if (cols.Contains("Directrix"))
			{
				long? ptrDirectrix = row.Field<long?>("Directrix");
				if (ptrDirectrix.HasValue)
				{
					this.refDirectrix = new Unknown(ptrDirectrix.Value);
				}
			}

			if (cols.Contains("CrossSectionPositions"))
			{
				long? ptrCrossSectionPositions = row.Field<long?>("CrossSectionPositions");
				if (ptrCrossSectionPositions.HasValue)
				{
					// Placements and profiles are resolved into aggregates right away, while the
					// directrix is kept as an id until it is read.
					this.aggCrossSectionPositions = ObjectStore.Get<Aggregate<IfcAxis2PlacementLinear>>(ptrCrossSectionPositions.Value);
				}
			}

			if (cols.Contains("CrossSections"))
			{
				long? ptrCrossSections = row.Field<long?>("CrossSections");
				if (ptrCrossSections.HasValue)
				{
					this.aggCrossSections = ObjectStore.Get<Aggregate<IfcProfileDef>>(ptrCrossSections.Value);
				}
			}
		}
		
		public IfcSectionedSurface() {}
	}
}
