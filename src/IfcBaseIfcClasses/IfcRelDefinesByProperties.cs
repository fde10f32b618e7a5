/*
 * Exposes a relation between a group of object definitions and one property definition as lazily
 * loaded properties. LoadValues turns the row's id columns into cached references. Each getter
 * calls EnsureLoaded before reading its cache and resolves it through ObjectStore, and each setter
 * writes through ObjectStore before updating the cache.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelDefinesByProperties : IfcRelDefines
	{
		private Aggregate<IfcObjectDefinition> aggRelatedObjects;
		/// <summary>
		/// Holds either an Unknown id from LoadValues or the object given to the setter, so the
		/// getter uses the untyped ObjectStore.Get and casts the result.
		/// </summary>
		private IInstance refRelatingPropertyDefinition;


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
        
        public IfcPropertySetDefinitionSelect RelatingPropertyDefinition
        {
          get
          {
              EnsureLoaded();
              if (refRelatingPropertyDefinition == null) return null;
              return (IfcPropertySetDefinitionSelect)ObjectStore.Get(refRelatingPropertyDefinition);
          }
          set
          {
              ObjectStore.SetInstanceAttribute(this, "RelatingPropertyDefinition", (Instance)(object)value);
              refRelatingPropertyDefinition = value;
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatedObjects")) 
			{ 
                // Field<long?> yields null for a DBNull cell, so a missing reference leaves the
                // cached aggregate as it was.
                var related = row.Field<long?>("RelatedObjects");
				if ((related).HasValue)
				{
                    aggRelatedObjects = ObjectStore.Get<Aggregate<IfcObjectDefinition>>((long)related, false, null);
				}
			}
			if (columns.Contains("RelatingPropertyDefinition")) 
			{ 
                var relating = row.Field<long?>("RelatingPropertyDefinition");
                if ((relating).HasValue)
				{
                    refRelatingPropertyDefinition = new Unknown((long)relating);
				}
			}
		}


		#endregion
	}
}
