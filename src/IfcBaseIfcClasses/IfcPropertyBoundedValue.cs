/*
 * Simple property holding upper, lower and set-point values as untyped attribute objects, plus an
 * optional unit reference. LoadValues stores the unit as an Unknown id, and the getter resolves it
 * through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyBoundedValue : IfcSimpleProperty // ENTITY
	{
		public object UpperBoundValue
		{
			get { return Attributes["UpperBoundValue"]; }
			set => SetAttribute("UpperBoundValue", value);
		}

		public object LowerBoundValue
		{
			get { return Attributes["LowerBoundValue"]; }
			set => SetAttribute("LowerBoundValue", value);
		}

		public object SetPointValue
		{
			get { return Attributes["SetPointValue"]; }
			set => SetAttribute("SetPointValue", value);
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
			// The setter keeps the passed unit itself rather than an id. A unit that is not an
			// Instance makes the cast throw before anything is stored, while null passes through
			// both casts.
			set { ObjectStore.SetInstanceAttribute(this,"Unit",(Instance)(object)value); refUnit = (IInstance)value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? refUnitId = (long?)null;
			if (dataColumnCollection.Contains("Unit"))
				refUnitId = row.Field<long?>("Unit");
			if (refUnitId != null)
				refUnit = new Unknown((long)refUnitId);
		}
	}
}
