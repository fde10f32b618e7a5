namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// IfcRelAdheresToElement defines the adhesion of a aggregated surface features according to the aggregation relationship. If such elements are adhering to one another, one element is taken as a base element, and the others are taken as attached elements.
	/// This particular class allows to define adherence of surface features to a base element (which normally would be a physical element).
	/// NOTE: Similarly as the IfcRelAggregates relationship, this objectified relationship acts as a container for the surface features. For each IfcRelAdheresToElement an unlimited number of surface features can be adhered to one element. Attributes of relationship entities apply equally to all the related surface features that adhere to the element. Notably, attributes Description and OwnerHistory when assigned to the IfcRelAdheresToElement relationship apply to all the related surface features.
	/// EXAMPLE: An IfcReinforcingMesh that adheres to an IfcWallStandardCase that is taken as a base element. The IfcRelAdheresToElement relationship would be established between the base element being a wall and the adhered rebar mesh, taken as the surface feature.
	/// NOTE: Similarly as the IfcRelVoidsElement relationship, this objectified relationship is used with a list to control access to the individual objectified relationships.
	/// In IFC2x Edition 3 the IfcRelVoidsElement relationship has been generalized to the relationship IfcRelAdheresToElement that allows to define adherence of surface features to a base element (such as reinforcement mesh adhering to a wall).
	/// HISTORY : New entity in IFC2x2.
	/// </summary>
	public class IfcRelAdheresToElement : IfcRelDecomposes
	{
		/// <summary>
		/// Kept as an unresolved id wrapper; it is resolved to an element only when the getter
		/// runs.
		/// </summary>
		private Unknown refRelatingElement;
		private Aggregate<IfcSurfaceFeature> aggRelatedSurfaceFeatures;

		/// <summary>
		/// Basic element for the objectified relationship.
		/// </summary>
		public IfcElement RelatingElement
		{
			get
			{
				// Loading is forced first, as the reference field is filled only by LoadValues.
				EnsureLoaded();
				if (refRelatingElement == null) return null;
				return ObjectStore.Get<IfcElement>(refRelatingElement);
			}
			set
			{
				// The store records the reference and returns its id, which is wrapped so the
				// getter resolves it again from the store.
				long intValue = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatingElement", value);
				refRelatingElement = new Unknown(intValue);
			}
		}

		/// <summary>
		/// Surface features for the objectified relationship.
		/// </summary>
		public Aggregate<IfcSurfaceFeature> RelatedSurfaceFeatures
		{
			get
			{
				EnsureLoaded();
				if(aggRelatedSurfaceFeatures == null) return null;
				return ObjectStore.Get<Aggregate<IfcSurfaceFeature>>(aggRelatedSurfaceFeatures);
			}
			set
			{
				// The store is written before the field, so a failure in the store leaves the
				// previous list in place.
				ObjectStore.SetAggregateAttribute<IfcSurfaceFeature>(this, "RelatedSurfaceFeatures", value);
				aggRelatedSurfaceFeatures = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingElement;
			intRelatingElement = null;
			#pragma warning disable CS0162
			// A missing column or a database null both leave the reference unset.
			if (cols.Contains("RelatingElement")) intRelatingElement = row.Field<long?>("RelatingElement");
			#pragma warning restore CS0162
			// Only the id is kept here; the element itself is looked up lazily in the getter.
			if (intRelatingElement != null) refRelatingElement = new Unknown((long)intRelatingElement);
			long? intRelatedSurfaceFeatures;
			intRelatedSurfaceFeatures = null;
			#pragma warning disable CS0162
			if (cols.Contains("RelatedSurfaceFeatures")) intRelatedSurfaceFeatures = row.Field<long?>("RelatedSurfaceFeatures");
			#pragma warning restore CS0162
			// The aggregate, unlike the single reference, is fetched from the store at load time.
			if (intRelatedSurfaceFeatures != null) aggRelatedSurfaceFeatures = ObjectStore.Get<Aggregate<IfcSurfaceFeature>>((long)intRelatedSurfaceFeatures);
		}
	}

}
