namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public class IfcOpenCrossProfileDef : IfcProfileDef
	{
		/// <summary>
		/// Widths, Slopes and Tags are three separate aggregates; the code keeps no rule tying
		/// their lengths together.
		/// </summary>
		private Aggregate<IfcNonNegativeLengthMeasure> aggWidths;
		private Aggregate<IfcPlaneAngleMeasure> aggSlopes;
		private Aggregate<IfcLabel> aggTags;
		private IfcCartesianPoint refOffsetPoint;
		public IfcBoolean HorizontalWidths
		{
			get
			{
				// Null means the attribute is unset; it is not read as false.
				return (bool?)Attributes["HorizontalWidths"];
			}
			set
			{
				SetAttribute<bool?>("HorizontalWidths", value);
			}
		}
		public Aggregate<IfcNonNegativeLengthMeasure> Widths
		{
			get 
			{
				EnsureLoaded();
				if (aggWidths == null) return null;
				return ObjectStore.Get<Aggregate<IfcNonNegativeLengthMeasure>>(aggWidths); 
			}
			set
			{
				// Each aggregate setter writes to the store first and then replaces the local
				// reference.
				ObjectStore.SetAggregateAttribute<IfcNonNegativeLengthMeasure>(this, "Widths", value);
				this.aggWidths = value;
			} 
		}
		public Aggregate<IfcPlaneAngleMeasure> Slopes
		{
			get 
			{
				EnsureLoaded();
				if (aggSlopes == null) return null;
				return ObjectStore.Get<Aggregate<IfcPlaneAngleMeasure>>(aggSlopes); 
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcPlaneAngleMeasure>(this, "Slopes", value);
				this.aggSlopes = value;
			} 
		}
		public Aggregate<IfcLabel> Tags
		{
			get 
			{
				EnsureLoaded();
				if (aggTags == null) return null;
				return ObjectStore.Get<Aggregate<IfcLabel>>(aggTags); 
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcLabel>(this, "Tags", value);
				this.aggTags = value;
			} 
		}
		public IfcCartesianPoint OffsetPoint
		{
			get 
			{
				EnsureLoaded();
				if (refOffsetPoint == null) return null;
				return ObjectStore.Get<IfcCartesianPoint>(refOffsetPoint); 
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "OffsetPoint", value);
				this.refOffsetPoint = value;
			} 
		}
		/// <summary>
		/// Base attributes load first, then the three aggregates and the offset point, each only if
		/// its column exists.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			// A missing or null column leaves that aggregate null, and its getter returns null.
			if(columns.Contains("Widths")) aux = row.Field<long?>("Widths"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.aggWidths = ObjectStore.Get<Aggregate<IfcNonNegativeLengthMeasure>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Slopes")) aux = row.Field<long?>("Slopes"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.aggSlopes = ObjectStore.Get<Aggregate<IfcPlaneAngleMeasure>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Tags")) aux = row.Field<long?>("Tags"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.aggTags = ObjectStore.Get<Aggregate<IfcLabel>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("OffsetPoint")) aux = row.Field<long?>("OffsetPoint"); // Get row value using DataRos extension method (it avoids object nullity issues)
			// OffsetPoint stays null when the row has no id for it.
			if(aux != null) this.refOffsetPoint = ObjectStore.Get<IfcCartesianPoint>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
