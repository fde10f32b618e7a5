/*
 * Exposes the link between a spatial element and the elements referenced in it. The referenced
 * elements are cached as an aggregate of the select type fetched in LoadValues, and the spatial
 * element as an Unknown id wrapper. Getters call EnsureLoaded before resolving through
 * ObjectStore, and setters write through ObjectStore before changing the cache.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
		private Aggregate<IfcSpatialReferenceSelect> aggRelatedElements;
		private Unknown refRelatingStructure;


        public Aggregate<IfcSpatialReferenceSelect> RelatedElements
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedElements == null) return null;
              // Returns null, not an empty aggregate, when no related elements were loaded or set.
              return ObjectStore.Get<Aggregate<IfcSpatialReferenceSelect>>(aggRelatedElements);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedElements", value);
              aggRelatedElements = value;
          }
        }   
        
        public IfcSpatialElement RelatingStructure
        {
          get
          {
              EnsureLoaded();
              if (refRelatingStructure == null) return null;
              return ObjectStore.Get<IfcSpatialElement>(refRelatingStructure);
          }
          set
          {
              // Only the id from the store is kept; the spatial element object passed in is not
              // cached.
              long id = ObjectStore.SetInstanceAttribute<IfcSpatialElement>(this, "RelatingStructure", value);
              refRelatingStructure = new Unknown(id);
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatedElements")) 
			{ 
                var related = row.Field<long?>("RelatedElements");
				if ((related).HasValue)
				{
                    aggRelatedElements = ObjectStore.Get<Aggregate<IfcSpatialReferenceSelect>>((long)related, false, null);
				}
			}
			if (columns.Contains("RelatingStructure")) 
			{ 
                var relating = row.Field<long?>("RelatingStructure");
                if ((relating).HasValue)
				{
                    refRelatingStructure = new Unknown((long)relating);
				}
			}
		}


		#endregion
	}
}
