namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	public abstract class IfcObjectDefinition : IfcRoot, IfcDefinitionSelect
	{
		private Aggregate<IfcRelAssigns> invAggHasAssignments;
		private Aggregate<IfcRelNests> invAggNests;
		private Aggregate<IfcRelNests> invAggIsNestedBy;
		private Aggregate<IfcRelDeclares> invAggHasContext;
		private Aggregate<IfcRelAggregates> invAggIsDecomposedBy;
		private Aggregate<IfcRelAggregates> invAggDecomposes;
		private Aggregate<IfcRelAssociates> invAggHasAssociations;
		/// <summary>
		/// Each inverse aggregate getter returns null, not an empty aggregate, when the row held no
		/// id for it.
		/// </summary>
		public Aggregate<IfcRelAssigns> HasAssignments
		{
			get
			{
				EnsureLoaded();
				if (invAggHasAssignments == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelAssigns>>(invAggHasAssignments);
			}
		}
		public Aggregate<IfcRelNests> Nests
		{
			get
			{
				EnsureLoaded();
				if (invAggNests == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelNests>>(invAggNests);
			}
		}
		public Aggregate<IfcRelNests> IsNestedBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsNestedBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelNests>>(invAggIsNestedBy);
			}
		}
		public Aggregate<IfcRelDeclares> HasContext
		{
			get
			{
				EnsureLoaded();
				if (invAggHasContext == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDeclares>>(invAggHasContext);
			}
		}
		public Aggregate<IfcRelAggregates> IsDecomposedBy
		{
			get
			{
				EnsureLoaded();
				if (invAggIsDecomposedBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelAggregates>>(invAggIsDecomposedBy);
			}
		}
		public Aggregate<IfcRelAggregates> Decomposes
		{
			get
			{
				EnsureLoaded();
				if (invAggDecomposes == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelAggregates>>(invAggDecomposes);
			}
		}
		public Aggregate<IfcRelAssociates> HasAssociations
		{
			get
			{
				EnsureLoaded();
				if (invAggHasAssociations == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelAssociates>>(invAggHasAssociations);
			}
		}
		/// <summary>
		/// The seven inverse links load in turn, each guarded by a column check, so a partial row
		/// still loads the columns it has.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			// Resetting aux before every column keeps an id from one relation from leaking into
			// the next when a column is absent.
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("HasAssignments")) aux = row.Field<long?>("HasAssignments"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggHasAssignments = ObjectStore.Get<Aggregate<IfcRelAssigns>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Nests")) aux = row.Field<long?>("Nests"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggNests = ObjectStore.Get<Aggregate<IfcRelNests>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("IsNestedBy")) aux = row.Field<long?>("IsNestedBy"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggIsNestedBy = ObjectStore.Get<Aggregate<IfcRelNests>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("HasContext")) aux = row.Field<long?>("HasContext"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggHasContext = ObjectStore.Get<Aggregate<IfcRelDeclares>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("IsDecomposedBy")) aux = row.Field<long?>("IsDecomposedBy"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggIsDecomposedBy = ObjectStore.Get<Aggregate<IfcRelAggregates>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("Decomposes")) aux = row.Field<long?>("Decomposes"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggDecomposes = ObjectStore.Get<Aggregate<IfcRelAggregates>>(aux.Value, false); // Get referenced Instance by Id
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("HasAssociations")) aux = row.Field<long?>("HasAssociations"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggHasAssociations = ObjectStore.Get<Aggregate<IfcRelAssociates>>(aux.Value, false); // Get referenced Instance by Id
		}
		/// <summary>
		/// Flattens RelatedObjects of every decomposing relation into one new list; for two
		/// relations with 2 and 3 objects the result holds 5 items in relation order.
		/// </summary>
		public IList<IfcObjectDefinition> ExIsDecomposedByRelatedObjects
		{
			get
			{
				List<IfcObjectDefinition> rArray = new List<IfcObjectDefinition>(); 
				var decomposedBy = this.IsDecomposedBy;
				// Returns an empty list rather than null when there is no decomposition, so
				// callers can iterate without a check.
				if (decomposedBy == null) return rArray;
				foreach (var i in decomposedBy)
				{
					// Duplicates are kept: an object listed under two relations appears twice.
					foreach (var j in i.RelatedObjects)
						rArray.Add(j);
				}
				return rArray;
			}
		}
	}
}
