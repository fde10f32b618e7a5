/*
 * Simple property whose value is a list of untyped enumeration values, optionally tied to an
 * IfcPropertyEnumeration. Both are cached from a data row after the base columns and written
 * through ObjectStore by their setters.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyEnumeratedValue : IfcSimpleProperty // ENTITY
	{
		private Aggregate<object> aggEnumerationValues;
		public Aggregate<object> EnumerationValues
		{
			get
			{
				EnsureLoaded();
				if (aggEnumerationValues == null) return null;
				return ObjectStore.Get<Aggregate<object>>(aggEnumerationValues);
			}
			set { ObjectStore.SetAggregateAttribute(this, "EnumerationValues", value); aggEnumerationValues = value; }
		}

		private IfcPropertyEnumeration refEnumerationReference;
		public IfcPropertyEnumeration EnumerationReference
		{
			get
			{
				EnsureLoaded();
				if (refEnumerationReference == null) return null;
				return ObjectStore.Get<IfcPropertyEnumeration>(refEnumerationReference);
			}
			// Unlike the Unknown-id references elsewhere, this field holds a typed
			// IfcPropertyEnumeration: the passed object on set, and the ObjectStore result on
			// load.
			set { ObjectStore.SetInstanceAttribute(this,"EnumerationReference",value); refEnumerationReference = value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varEnumerationValues = (long?)null; 
			if (dataColumnCollection.Contains("EnumerationValues")) 
				varEnumerationValues = row.Field<long?>("EnumerationValues"); 
			if (varEnumerationValues != null) 
				aggEnumerationValues = ObjectStore.Get<Aggregate<object>>((long)varEnumerationValues, false, null);
			long? refIdEnumerationReference = (long?)null;
			if (dataColumnCollection.Contains("EnumerationReference"))
				refIdEnumerationReference = row.Field<long?>("EnumerationReference");
			if (refIdEnumerationReference != null)
				refEnumerationReference = ObjectStore.Get<IfcPropertyEnumeration>((long)refIdEnumerationReference, false, null);
		}
	}
}
