/*
 * Exposes the link between a system and the spatial elements it serves. LoadValues caches the
 * system as an Unknown id wrapper and the served elements as an aggregate fetched by id. Each
 * getter calls EnsureLoaded, returns null while its cache is null, and otherwise resolves the
 * cache through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelServicesBuildings : IfcRelConnects
	{
		private Unknown refRelatingSystem;
        private Aggregate<IfcSpatialElement> aggRelatedBuildings;

        public IfcSystem RelatingSystem
        {
          get
          {
              EnsureLoaded();
              if (refRelatingSystem == null) return null;
              return ObjectStore.Get<IfcSystem>(refRelatingSystem);
          }
          set
          {
              // Only the id returned by the store is kept, so the assigned system object is not
              // held by this relation.
              long id = ObjectStore.SetInstanceAttribute<IfcSystem>(this, "RelatingSystem", value);
              refRelatingSystem = new Unknown(id);
          }
        }   
        
        public Aggregate<IfcSpatialElement> RelatedBuildings
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedBuildings == null) return null;
              return ObjectStore.Get<Aggregate<IfcSpatialElement>>(aggRelatedBuildings);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedBuildings", value);
              aggRelatedBuildings = value;
          }
        }   
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatingSystem")) 
			{ 
                var relating = row.Field<long?>("RelatingSystem");
                if ((relating).HasValue)
				{
                    refRelatingSystem = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedBuildings")) 
			{ 
                var related = row.Field<long?>("RelatedBuildings");
				if ((related).HasValue)
				{
                    // This runs after base.LoadValues, so base-class columns are in place before
                    // the relation's own references are set.
                    aggRelatedBuildings = ObjectStore.Get<Aggregate<IfcSpatialElement>>((long)related, false, null);
				}
			}
		}


		#endregion
	}
}
