/*
 * Exposes a nesting relation from one object definition to an aggregate of nested object
 * definitions. The relating object is cached as an Unknown id wrapper, and the nested objects as
 * an aggregate fetched by id in LoadValues. Getters call EnsureLoaded before resolving their cache
 * through ObjectStore, and setters update the store before the cache.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelNests : IfcRelDecomposes
	{
    private Unknown refRelatingObject;
    private Aggregate<IfcObjectDefinition> aggRelatedObjects;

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
              // The setter keeps only the id the store returns, so RelatingObject resolves through
              // ObjectStore on every read.
              long id = ObjectStore.SetInstanceAttribute<IfcObjectDefinition>(this, "RelatingObject", value);
              refRelatingObject = new Unknown(id);
          }
        }   
        
        public Aggregate<IfcObjectDefinition> RelatedObjects
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedObjects == null) return null;
              return ObjectStore.Get<Aggregate<IfcObjectDefinition>>(aggRelatedObjects);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedObjects", value);
              aggRelatedObjects = value;
          }
        }   
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			// The base class loads its columns first; this override then adds only the two nesting
			// references.
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatingObject")) 
			{ 
                var relating = row.Field<long?>("RelatingObject");
                if ((relating).HasValue)
				{
                    refRelatingObject = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedObjects")) 
			{ 
                var related = row.Field<long?>("RelatedObjects");
				if ((related).HasValue)
				{
                    aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObjectDefinition>>((long)related, false, null);
				}
			}
		}


		#endregion
	}
}
