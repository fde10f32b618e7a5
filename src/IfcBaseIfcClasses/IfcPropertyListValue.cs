/*
 * Simple property carrying an untyped ListValues aggregate and an optional unit. Each is cached in
 * a field from a data row after the base columns and written through ObjectStore by its setter.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyListValue : IfcSimpleProperty // ENTITY
	{
		private Aggregate<object> aggListValues;
		public Aggregate<object> ListValues
		{
			get
			{
				EnsureLoaded();
				if (aggListValues == null) return null;
				return ObjectStore.Get<Aggregate<object>>(aggListValues);
			}
			// The store is written before the field, so an exception from SetAggregateAttribute
			// leaves the previous aggregate cached.
			set { ObjectStore.SetAggregateAttribute(this, "ListValues", value); aggListValues = value; }
		}

		private IInstance refUnit;
		public IfcUnit Unit
		{
			get
			{
				EnsureLoaded();
				if (refUnit == null) return null;
				// The cast to IfcUnit throws if ObjectStore.Get resolves the reference to an
				// object that is not a unit.
				return (IfcUnit)ObjectStore.Get(refUnit);
			}
			set { ObjectStore.SetInstanceAttribute(this,"Unit",(Instance)(object)value); refUnit = (IInstance)value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varListValues = (long?)null; 
			if (dataColumnCollection.Contains("ListValues")) 
				varListValues = row.Field<long?>("ListValues"); 
			if (varListValues != null) 
				aggListValues = ObjectStore.Get<Aggregate<object>>((long)varListValues, false, null);
			long? refUnitId = (long?)null;
			if (dataColumnCollection.Contains("Unit"))
				refUnitId = row.Field<long?>("Unit");
			if (refUnitId != null)
				refUnit = new Unknown((long)refUnitId);
		}
	}
}
