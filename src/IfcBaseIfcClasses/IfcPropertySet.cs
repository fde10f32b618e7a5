/*
 * Property set that owns an aggregate of IfcProperty members. The aggregate is cached in a field
 * that LoadValues fills from the HasProperties column after the base columns, and that the setter
 * writes through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertySet : IfcPropertySetDefinition // ENTITY
	{
		private Aggregate<IfcProperty> aggHasProperties;
		public Aggregate<IfcProperty> HasProperties
		{
			get
			{
				// Unlike IfcProfileDef.HasProperties, which is a read-only inverse list, this
				// aggregate is directly owned and settable.
				EnsureLoaded();
				if (aggHasProperties == null) return null;
				return ObjectStore.Get<Aggregate<IfcProperty>>(aggHasProperties);
			}
			set { ObjectStore.SetAggregateAttribute(this, "HasProperties", value); aggHasProperties = value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varHasProperties = (long?)null; 
			if (dataColumnCollection.Contains("HasProperties")) 
				varHasProperties = row.Field<long?>("HasProperties"); 
			if (varHasProperties != null) 
				aggHasProperties = ObjectStore.Get<Aggregate<IfcProperty>>((long)varHasProperties, false, null);
		}
	}
}
