namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociates is a generalisation of the associations of definition entities, such as components, doucments, or values to a set of physical objects or system components. The relationship is used either for the direct assignment of the definitions or with a type.
	/// </summary>
	public abstract class IfcRelAssociates : IfcRelationship
	{
		/// <summary>
		/// Members are a select type, so the list can mix kinds of definitions.
		/// </summary>
		private Aggregate<IfcDefinitionSelect> aggRelatedObjects;

		/// <summary>
		/// Set of objectified entities that are members of this relationship.
		/// NOTE : For each IfcRelAssociates relationship one ore several value entities can be affiliated with a set of physical objects/specifictations. The value assignment given by the relationship applies to all related objects. Attributes of the relationship may be used where appropriate.
		/// </summary>
		public Aggregate<IfcDefinitionSelect> RelatedObjects
		{
			get
			{
				// Loading first is needed because only LoadValues reads the aggregate id from the
				// row.
				EnsureLoaded();
				if(aggRelatedObjects == null) return null;
				return ObjectStore.Get<Aggregate<IfcDefinitionSelect>>(aggRelatedObjects);
			}
			set
			{
				// The store is written before the field, so a failing store call leaves the
				// previous list.
				ObjectStore.SetAggregateAttribute<IfcDefinitionSelect>(this, "RelatedObjects", value);
				aggRelatedObjects = value;
			}
		}

		/// <summary>
		/// Subclasses call this first and then load their own relating reference.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatedObjects;
			intRelatedObjects = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the list unset, and the getter returns null.
			if (cols.Contains("RelatedObjects")) intRelatedObjects = row.Field<long?>("RelatedObjects");
			#pragma warning restore CS0162
			if (intRelatedObjects != null) aggRelatedObjects = ObjectStore.Get<Aggregate<IfcDefinitionSelect>>((long)intRelatedObjects);
		}
	}

}
