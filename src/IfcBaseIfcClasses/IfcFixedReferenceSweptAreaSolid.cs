/*
 * Adds one cached direction reference to a swept solid. LoadValues first runs the base loader and
 * then reads the FixedReference id column. The property resolves the cached instance through
 * ObjectStore after EnsureLoaded, and writes go to ObjectStore before the field is updated.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcFixedReferenceSweptAreaSolid : IfcDirectrixCurveSweptAreaSolid
	{
		private IfcDirection refFixedReference;
	
		public IfcDirection FixedReference
		{
			get
			{
				EnsureLoaded();

				if (refFixedReference == null)
					return null;

				return ObjectStore.Get<IfcDirection>(refFixedReference);
			}
			
			set 
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "FixedReference", value);
				refFixedReference = value;
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			if (cols.Contains("FixedReference"))
			{
				var value = row.Field<long?>("FixedReference");
				if (value != null)
					refFixedReference = ObjectStore.Get<IfcDirection>((long) value, false);
			}
        }
	}
}
