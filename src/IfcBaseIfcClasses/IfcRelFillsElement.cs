/*
 * Exposes the link between an opening element and the element that fills it. The opening is cached
 * as a typed object fetched during LoadValues, while the filling element is cached as an Unknown
 * id wrapper. Each getter calls EnsureLoaded first and then resolves its cache through
 * ObjectStore, and each setter writes through ObjectStore before touching the cache.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelFillsElement : IfcRelConnects
	{
    private IfcOpeningElement refRelatingOpeningElement;
    private Unknown refRelatedBuildingElement;

        public IfcOpeningElement RelatingOpeningElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatingOpeningElement == null) return null;
              return ObjectStore.Get<IfcOpeningElement>(refRelatingOpeningElement);
          }
          set
          {
              ObjectStore.SetInstanceAttribute<IfcOpeningElement>(this, "RelatingOpeningElement", value);
              // The cache holds the assigned object itself, whereas RelatedBuildingElement below
              // keeps only the id returned by the store.
              refRelatingOpeningElement = value;
          }
        }   
        
        public IfcElement RelatedBuildingElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatedBuildingElement == null) return null;
              return ObjectStore.Get<IfcElement>(refRelatedBuildingElement);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcElement>(this, "RelatedBuildingElement", value);
              refRelatedBuildingElement = new Unknown(id);
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			// Each column is optional; when it is absent or null the matching field keeps whatever
			// it held before this call.
			if (columns.Contains("RelatingOpeningElement")) 
			{ 
                var relating = row.Field<long?>("RelatingOpeningElement");
                if ((relating).HasValue)
				{
                    refRelatingOpeningElement = ObjectStore.Get<IfcOpeningElement>((long)relating, false, null);
				}
			}
			if (columns.Contains("RelatedBuildingElement")) 
			{ 
                var related = row.Field<long?>("RelatedBuildingElement");
				if ((related).HasValue)
				{
                    refRelatedBuildingElement = new Unknown((long)related);
				}
			}
		}


		#endregion
	}
}
