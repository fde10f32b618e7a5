/*
 * Maps one whole-to-parts relationship row onto typed properties: LoadValues reads the
 * RelatingObject and RelatedObjects ids into two private fields, and the getters resolve those
 * fields through ObjectStore once EnsureLoaded has run.
 */
namespace Ifc.Base.IfcClasses
{
	using System.Data;

	public class IfcRelAggregates : IfcRelDecomposes
	{
		/// <summary>
		/// Holds only the id of the whole, wrapped in Unknown, and the getter turns it into an
		/// IfcObjectDefinition on each read.
		/// </summary>
		private Unknown refRelatingObject;
		private Aggregate<IfcObjectDefinition> aggRelatedObjects;

		/// <summary>
		/// The whole made up of its parts.
		/// </summary>
		public IfcObjectDefinition RelatingObject
		{
			get
			{
				EnsureLoaded();
				if (refRelatingObject == null) return null;
				return ObjectStore.Get<IfcObjectDefinition>(refRelatingObject);
			}
			set
			{
				// The id returned by the store is what gets cached, so later reads resolve through
				// that id rather than through the value passed in.
				long intValue = ObjectStore.SetInstanceAttribute<IfcObjectDefinition>(this, "RelatingObject", value);
				refRelatingObject = new Unknown(intValue);
			}
		}

		/// <summary>
		/// Reference to the part that is contracted to make up the whole.
		/// </summary>
		public Aggregate<IfcObjectDefinition> RelatedObjects
		{
			get
			{
				EnsureLoaded();
				if(aggRelatedObjects == null) return null;
				return ObjectStore.Get<Aggregate<IfcObjectDefinition>>(aggRelatedObjects);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcObjectDefinition>(this, "RelatedObjects", value);
				aggRelatedObjects = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingObject;
			intRelatingObject = null;
			#pragma warning disable CS0162
			// A table without this column, or a null cell, leaves the field null, so the getter
			// returns null.
			if (cols.Contains("RelatingObject")) intRelatingObject = row.Field<long?>("RelatingObject");
			#pragma warning restore CS0162
			if (intRelatingObject != null) refRelatingObject = new Unknown((long)intRelatingObject);
			long? intRelatedObjects;
			intRelatedObjects = null;
			#pragma warning disable CS0162
			if (cols.Contains("RelatedObjects")) intRelatedObjects = row.Field<long?>("RelatedObjects");
			#pragma warning restore CS0162
			if (intRelatedObjects != null) aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObjectDefinition>>((long)intRelatedObjects);
		}
	}

}
