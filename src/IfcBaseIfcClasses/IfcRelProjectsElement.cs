/*
 * Exposes the link between an element and a feature element addition. Both references are cached
 * only as Unknown wrappers around ids, taken either from the row in LoadValues or from the id
 * SetInstanceAttribute returns in the setters. Each getter calls EnsureLoaded and resolves the id
 * through ObjectStore to the expected type.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelProjectsElement : IfcRelDecomposes
	{
		private Unknown refRelatingElement;
        private Unknown refRelatedFeatureElement;


        public IfcElement RelatingElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatingElement == null) return null;
              return ObjectStore.Get<IfcElement>(refRelatingElement);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatingElement", value);
              refRelatingElement = new Unknown(id);
          }
        }   
        
        public IfcFeatureElementAddition RelatedFeatureElement
        {
          get
          {
              EnsureLoaded();
              // A null cache means the column was absent or null on load and no setter has run,
              // and the getter returns null without asking the store.
              if (refRelatedFeatureElement == null) return null;
              return ObjectStore.Get<IfcFeatureElementAddition>(refRelatedFeatureElement);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcFeatureElementAddition>(this, "RelatedFeatureElement", value);
              refRelatedFeatureElement = new Unknown(id);
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			// Columns are checked by name, so a table lacking either one still loads.
			if (columns.Contains("RelatingElement")) 
			{ 
                var relating = row.Field<long?>("RelatingElement");
                if ((relating).HasValue)
				{
                    refRelatingElement = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedFeatureElement")) 
			{ 
                var related = row.Field<long?>("RelatedFeatureElement");
				if ((related).HasValue)
				{
                    refRelatedFeatureElement = new Unknown((long)related);
				}
			}
		}


		#endregion
	}
}
