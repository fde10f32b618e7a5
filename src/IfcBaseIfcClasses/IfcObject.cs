namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public abstract class IfcObject : IfcObjectDefinition
	{
		private Aggregate<IfcRelDefinesByObject> invAggIsDeclaredBy;
		private Aggregate<IfcRelDefinesByObject> invAggDeclares;
		private Aggregate<IfcRelDefinesByType> invAggIsTypedBy;
		private Aggregate<IfcRelDefinesByProperties> invAggIsDefinedBy;
		public IfcLabel ObjectType
		{
			get
			{
				// A direct cast: the stored value must be a string or null, since any other type
				// throws InvalidCastException.
				return (string)Attributes["ObjectType"];
			}
			set
			{
				SetAttribute<string>("ObjectType", value);
			}
		}
		/// <summary>
		/// Inverse links are read-only here; they are only filled from the row's id columns in
		/// LoadValues.
		/// </summary>
		public Aggregate<IfcRelDefinesByObject> IsDeclaredBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsDeclaredBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByObject>>(invAggIsDeclaredBy);
			}
		}
		public Aggregate<IfcRelDefinesByObject> Declares
		{
			get
			{
				EnsureLoaded();
				if (invAggDeclares == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByObject>>(invAggDeclares);
			}
		}
		public Aggregate<IfcRelDefinesByType> IsTypedBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsTypedBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByType>>(invAggIsTypedBy);
			}
		}
		public Aggregate<IfcRelDefinesByProperties> IsDefinedBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsDefinedBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(invAggIsDefinedBy);
			}
		}
		/// <summary>
		/// The base loader runs first so inherited links are set before this level's four inverse
		/// aggregates.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			// Each column is optional; aux is reset before each read so a missing column cannot
			// reuse the previous column's id.
			if(columns.Contains("IsDeclaredBy")) aux = row.Field<long?>("IsDeclaredBy"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggIsDeclaredBy = ObjectStore.Get<Aggregate<IfcRelDefinesByObject>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Declares")) aux = row.Field<long?>("Declares"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggDeclares = ObjectStore.Get<Aggregate<IfcRelDefinesByObject>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("IsTypedBy")) aux = row.Field<long?>("IsTypedBy"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggIsTypedBy = ObjectStore.Get<Aggregate<IfcRelDefinesByType>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("IsDefinedBy")) aux = row.Field<long?>("IsDefinedBy"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggIsDefinedBy = ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
