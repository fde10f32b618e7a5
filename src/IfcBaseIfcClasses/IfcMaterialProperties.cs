/*
 * Attaches extended properties to a material definition, which is held as an Unknown store-id
 * wrapper and resolved by the getter as an IfcMaterialDefinition through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProperties : IfcExtendedProperties
	{
			
		private Unknown refMaterial;

		public IfcMaterialDefinition Material
		{
			get
			{
				EnsureLoaded();
				if (refMaterial != null) return ObjectStore.Get<IfcMaterialDefinition>(refMaterial);
				return null;
			}
			set
			{
		        // The id returned by the store is wrapped, so set and loaded values are resolved
		        // the same way.
		        Int64 objectstoreid = ObjectStore.SetInstanceAttribute(this, "Material", value);
			    refMaterial = new Unknown(objectstoreid);
			}
		}
		
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> mtid = null;
		    if (cols.Contains("Material")) mtid = row.Field<Nullable<Int64>>("Material");
		    if (mtid != null) refMaterial = new Unknown(mtid.Value);
		}
		
	}
}
