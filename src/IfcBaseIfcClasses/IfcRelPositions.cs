/*
 * Exposes the link between a positioning element and the products it positions. LoadValues caches
 * the positioning element as an Unknown id wrapper and the products as an aggregate fetched from
 * ObjectStore. Getters call EnsureLoaded and return null while a cache is still null; otherwise
 * they return the object resolved by ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelPositions : IfcRelConnects
	{
    private Unknown refRelatingPositioningElement;
    private Aggregate<IfcProduct> aggRelatedProducts;

        public IfcPositioningElement RelatingPositioningElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatingPositioningElement == null) return null;
              return ObjectStore.Get<IfcPositioningElement>(refRelatingPositioningElement);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcPositioningElement>(this, "RelatingPositioningElement", value);
              refRelatingPositioningElement = new Unknown(id);
          }
        }   
        
        public Aggregate<IfcProduct> RelatedProducts
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedProducts == null) return null;
              return ObjectStore.Get<Aggregate<IfcProduct>>(aggRelatedProducts);
          }
          set
          {
              // The store is written first, so the cache is only replaced once
              // SetAggregateAttribute has returned.
              ObjectStore.SetAggregateAttribute(this, "RelatedProducts", value);
              aggRelatedProducts = value;
          }
        }   
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatingPositioningElement")) 
			{ 
                var relating = row.Field<long?>("RelatingPositioningElement");
                if ((relating).HasValue)
				{
                    refRelatingPositioningElement = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedProducts")) 
			{ 
                // If this cell holds 42, for example, the field caches the aggregate ObjectStore
                // returns for 42; a null cell skips the lookup.
                var related = row.Field<long?>("RelatedProducts");
				if ((related).HasValue)
				{
                    aggRelatedProducts = ObjectStore.Get<Aggregate<IfcProduct>>((long)related, false, null);
				}
			}
		}


		#endregion
	}
}
