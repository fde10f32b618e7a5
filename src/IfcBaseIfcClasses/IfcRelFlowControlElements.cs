/*
 * Exposes the link between a distribution flow element and the control elements attached to it.
 * LoadValues caches the control elements as an aggregate fetched by id and the flow element as an
 * Unknown id wrapper. Getters call EnsureLoaded before resolving either cache through ObjectStore,
 * and setters write to the store before replacing the cache.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelFlowControlElements : IfcRelConnects
	{
		private Aggregate<IfcDistributionControlElement> aggRelatedControlElements;
		private Unknown refRelatingFlowElement;


        public Aggregate<IfcDistributionControlElement> RelatedControlElements
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedControlElements == null) return null;
              // The cached aggregate is passed back to ObjectStore.Get rather than returned
              // directly, so callers receive what the store hands back for it.
              return ObjectStore.Get<Aggregate<IfcDistributionControlElement>>(aggRelatedControlElements);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedControlElements", value);
              aggRelatedControlElements = value;
          }
        }   
        
        public IfcDistributionFlowElement RelatingFlowElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatingFlowElement == null) return null;
              return ObjectStore.Get<IfcDistributionFlowElement>(refRelatingFlowElement);
          }
          set
          {
              // Only the id returned by the store is kept, wrapped in a new Unknown, so the
              // setter's object itself is not cached.
              long id = ObjectStore.SetInstanceAttribute<IfcDistributionFlowElement>(this, "RelatingFlowElement", value);
              refRelatingFlowElement = new Unknown(id);
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatedControlElements")) 
			{ 
                var related = row.Field<long?>("RelatedControlElements");
				if ((related).HasValue)
				{
                    aggRelatedControlElements = ObjectStore.Get<Aggregate<IfcDistributionControlElement>>((long)related, false, null);
				}
			}
			if (columns.Contains("RelatingFlowElement")) 
			{ 
                var relating = row.Field<long?>("RelatingFlowElement");
                if ((relating).HasValue)
				{
                    refRelatingFlowElement = new Unknown((long)relating);
				}
			}
		}


		#endregion
	}
}
