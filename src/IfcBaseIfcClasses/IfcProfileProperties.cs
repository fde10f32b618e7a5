/*
 * Extended properties that point at one profile definition. The reference is kept as an Unknown
 * placeholder holding only the id and is resolved to an IfcProfileDef through ObjectStore when
 * read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcProfileProperties : IfcExtendedProperties // ENTITY
	{
		private Unknown refProfileDefinition;
		public IfcProfileDef ProfileDefinition
		{
			get
			{
				EnsureLoaded();
				if (refProfileDefinition == null) return null;
				return ObjectStore.Get<IfcProfileDef>(refProfileDefinition);
			}
			set
			{
				// The setter keeps the id that ObjectStore returns rather than the passed object,
				// so the getter goes back through the store.
				long refId = ObjectStore.SetInstanceAttribute(this, "ProfileDefinition", value);
				refProfileDefinition = new Unknown(refId);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? refIdProfileDefinition = (long?)null;
			if (dataColumnCollection.Contains("ProfileDefinition"))
				refIdProfileDefinition = row.Field<long?>("ProfileDefinition");
			if (refIdProfileDefinition != null)
				refProfileDefinition = new Unknown((long)refIdProfileDefinition);
		}
	}
}
