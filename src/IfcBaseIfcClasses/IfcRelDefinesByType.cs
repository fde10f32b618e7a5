/*
 * Exposes the link between one type object and the objects it types. The related objects are
 * cached as an aggregate fetched from ObjectStore, while the relating type is cached only as an
 * Unknown wrapper around its id. Getters call EnsureLoaded and then resolve either form through
 * ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelDefinesByType : IfcRelDefines
	{
		private Aggregate<IfcObject> aggRelatedObjects;
		private Unknown refRelatingType;


        public Aggregate<IfcObject> RelatedObjects
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedObjects == null) return null;
              return ObjectStore.Get<Aggregate<IfcObject>>(aggRelatedObjects);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedObjects", value);
              aggRelatedObjects = value;
          }
        }   
        
        public IfcTypeObject RelatingType
        {
          get
          {
              EnsureLoaded();
              if (refRelatingType == null) return null;
              return ObjectStore.Get<IfcTypeObject>(refRelatingType);
          }
          set
          {
              // SetInstanceAttribute returns the id stored for the assigned type, and the cache
              // keeps only that id, so the next get resolves it afresh through ObjectStore.
              long id = ObjectStore.SetInstanceAttribute<IfcTypeObject>(this, "RelatingType", value);
              refRelatingType = new Unknown(id);
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatedObjects")) 
			{ 
                var related = row.Field<long?>("RelatedObjects");
				if ((related).HasValue)
				{
                    aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObject>>((long)related, false, null);
				}
			}
			if (columns.Contains("RelatingType")) 
			{ 
                var relating = row.Field<long?>("RelatingType");
                if ((relating).HasValue)
				{
                    // No object is fetched here; the type is looked up only when RelatingType is
                    // read.
                    refRelatingType = new Unknown((long)relating);
				}
			}
		}


		#endregion
	}
}
