/*
 * Exposes a relation between a property set template and the property set definitions built from
 * it. Both references are cached as typed objects: LoadValues fetches them from ObjectStore by id
 * while the row is read. After EnsureLoaded, the getters pass the cached object back to
 * ObjectStore to get the instance it returns.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelDefinesByTemplate : IfcRelDefines
	{
		private Aggregate<IfcPropertySetDefinition> aggRelatedPropertySets;
		private IfcPropertySetTemplate refRelatingTemplate;


        public Aggregate<IfcPropertySetDefinition> RelatedPropertySets
        {
          get
          {
              EnsureLoaded();
              if (aggRelatedPropertySets == null) return null;
              return ObjectStore.Get<Aggregate<IfcPropertySetDefinition>>(aggRelatedPropertySets);
          }
          set
          {
              ObjectStore.SetAggregateAttribute(this, "RelatedPropertySets", value);
              aggRelatedPropertySets = value;
          }
        }   
        
        public IfcPropertySetTemplate RelatingTemplate
        {
          get
          {
              EnsureLoaded();
              if (refRelatingTemplate == null) return null;
              return ObjectStore.Get<IfcPropertySetTemplate>(refRelatingTemplate);
          }
          set
          {
              // The store is updated before the cached field, so if SetInstanceAttribute throws,
              // the field keeps its old reference.
              ObjectStore.SetInstanceAttribute<IfcPropertySetTemplate>(this, "RelatingTemplate", value);
              refRelatingTemplate = value;
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatedPropertySets")) 
			{ 
                var related = row.Field<long?>("RelatedPropertySets");
				if ((related).HasValue)
				{
                    aggRelatedPropertySets = ObjectStore.Get<Aggregate<IfcPropertySetDefinition>>((long)related, false, null);
				}
			}
			// A table without this column, or a null cell, leaves refRelatingTemplate untouched,
			// and the getter then returns null unless a value was set earlier.
			if (columns.Contains("RelatingTemplate")) 
			{ 
                var relating = row.Field<long?>("RelatingTemplate");
                if ((relating).HasValue)
				{
                    refRelatingTemplate = ObjectStore.Get<IfcPropertySetTemplate>((long)relating, false, null);
				}
			}
		}


		#endregion
	}
}
