namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public abstract class IfcObjectPlacement : Instance
	{
		/// <summary>
		/// Held as Unknown by id rather than a typed instance, so the stored link need not be
		/// loaded at read time.
		/// </summary>
		private Unknown refPlacementRelTo;
		private Aggregate<IfcProduct> invAggPlacesObject;
		private Aggregate<IfcObjectPlacement> invAggReferencedByPlacements;
		public IfcObjectPlacement PlacementRelTo
		{
			get 
			{
				EnsureLoaded();
				if (refPlacementRelTo == null) return null;
				return ObjectStore.Get<IfcObjectPlacement>(refPlacementRelTo); 
			}
			set
			{
				// The setter keeps the id returned by the store and wraps it in Unknown, matching
				// how LoadValues stores this link.
				var id = ObjectStore.SetInstanceAttribute<IfcObjectPlacement>(this, "PlacementRelTo", value);
				this.refPlacementRelTo = new Unknown(id);
			} 
		}
		public Aggregate<IfcProduct> PlacesObject
		{
			get
			{
				EnsureLoaded();
				if (invAggPlacesObject == null) return null;
				return ObjectStore.Get<Aggregate<IfcProduct>>(invAggPlacesObject);
			}
		}
		public Aggregate<IfcObjectPlacement> ReferencedByPlacements
		{
			get
			{
				EnsureLoaded();
				if (invAggReferencedByPlacements == null) return null;
				return ObjectStore.Get<Aggregate<IfcObjectPlacement>>(invAggReferencedByPlacements);
			}
		}
		/// <summary>
		/// This loader does not call base.LoadValues, so only the three columns below are read.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("PlacementRelTo")) aux = row.Field<long?>("PlacementRelTo"); // Get row value using DataRos extension method (it avoids object nullity issues)
			// Only the id is kept here; the placement object is fetched from the store when
			// PlacementRelTo is read.
			if(aux != null) this.refPlacementRelTo = new Unknown(aux.Value); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("PlacesObject")) aux = row.Field<long?>("PlacesObject"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggPlacesObject = ObjectStore.Get<Aggregate<IfcProduct>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("ReferencedByPlacements")) aux = row.Field<long?>("ReferencedByPlacements"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggReferencedByPlacements = ObjectStore.Get<Aggregate<IfcObjectPlacement>>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
