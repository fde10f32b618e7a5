/*
 * Named enumeration of allowed property values, with an optional unit. It keeps its own Name
 * label, an untyped value aggregate and a unit reference, all filled from a data row after the
 * external-reference column read by IfcPropertyAbstraction.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyEnumeration : IfcPropertyAbstraction // ENTITY
	{
		/// <summary>
		/// Name here is an IfcLabel in the attribute dictionary, not the IfcIdentifier Name of
		/// IfcProperty, since this class derives directly from IfcPropertyAbstraction.
		/// </summary>
		public IfcLabel Name
		{
			get => (IfcLabel)(string)Attributes["Name"];
			set => SetAttribute("Name", (System.String)value);
		}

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

		private IInstance refUnit;
		public IfcUnit Unit
		{
			get
			{
				EnsureLoaded();
				if (refUnit == null) return null;
				return (IfcUnit)ObjectStore.Get(refUnit);
			}
			set { ObjectStore.SetInstanceAttribute(this,"Unit",(Instance)(object)value); refUnit = (IInstance)value; }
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
			long? refUnitId = (long?)null;
			if (dataColumnCollection.Contains("Unit"))
				refUnitId = row.Field<long?>("Unit");
			if (refUnitId != null)
				refUnit = new Unknown((long)refUnitId);
		}
	}
}
