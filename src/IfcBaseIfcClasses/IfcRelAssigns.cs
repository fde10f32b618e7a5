namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssigns is a generlaization of the various assignments of an object to specific other objects, such as assigning an object to a group or a product to the actor who has provided this product. It can be therefore used to assign any number of objects to one object of any kind that is then named 'RelatingObject'.
	/// </summary>
	public abstract class IfcRelAssigns : IfcRelationship
	{
		/// <summary>
		/// Shared by all assignment subclasses, which load their relating side after this class's
		/// LoadValues.
		/// </summary>
		private Aggregate<IfcObjectDefinition> aggRelatedObjects;

		/// <summary>
		/// Optional type information of the assigned objects. If used, it imposes an additional constraint on the RelatedObjectsType. In most of its occurrences, this would be unset to enable flexibility of the attached types, but in case a type is attached, categorization of different object types as being assigned can be acomplished.
		/// </summary>
		public IfcStrippedOptional RelatedObjectsType
		{
			// Stored as a nullable boolean, so an absent value yields null through the cast rather
			// than failing to unbox.
			get { return (IfcStrippedOptional)(bool?)Attributes["RelatedObjectsType"]; }
			set { SetAttribute<bool?>("RelatedObjectsType", value); }
		}

		/// <summary>
		/// Objects that are assigned to the RelatingObject by the associated relationship.
		/// </summary>
		public Aggregate<IfcObjectDefinition> RelatedObjects
		{
			get
			{
				// Forces loading so a fresh instance reports stored objects rather than null.
				EnsureLoaded();
				if(aggRelatedObjects == null) return null;
				return ObjectStore.Get<Aggregate<IfcObjectDefinition>>(aggRelatedObjects);
			}
			set
			{
				// Store first, then field; the getter returns the store's copy of the aggregate.
				ObjectStore.SetAggregateAttribute<IfcObjectDefinition>(this, "RelatedObjects", value);
				aggRelatedObjects = value;
			}
		}

		/// <summary>
		/// Subclasses call this first, so RelatedObjects is populated before their own relating
		/// reference.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatedObjects;
			intRelatedObjects = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the list unset.
			if (cols.Contains("RelatedObjects")) intRelatedObjects = row.Field<long?>("RelatedObjects");
			#pragma warning restore CS0162
			if (intRelatedObjects != null) aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObjectDefinition>>((long)intRelatedObjects);
		}
	}

}
