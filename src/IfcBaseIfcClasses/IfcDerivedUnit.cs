/*
 * Describes a derived unit: a kind, an optional user-defined type, a name and an aggregate of unit
 * elements, each pairing a named unit with an integer exponent. Scalar values live in the
 * inherited attribute bag, while the element list is cached from a data row and resolved through
 * the object store on read. Implementing the unit select lets it stand wherever a unit is
 * accepted.
 */
using System.Reflection;
using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcDerivedUnit : Ifc.Base.Instance, Ifc.Base.IfcClasses.IfcUnit, ISelectClass, IInstance
	{
		private Aggregate<IfcDerivedUnitElement> aggElements;

		public IfcDerivedUnitEnum UnitType
		{
			get
			{
				object e = Attributes["UnitType"];
				if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(Ifc.Base.IfcClasses.IfcDerivedUnitEnum), e)) 
					return (IfcDerivedUnitEnum)Enum.Parse(typeof(Ifc.Base.IfcClasses.IfcDerivedUnitEnum), (string)e);
				if (e is Ifc.Base.IfcClasses.IfcDerivedUnitEnum) return (Ifc.Base.IfcClasses.IfcDerivedUnitEnum)e;
				// An absent, empty or unknown value reads back as ACCELERATIONUNIT.
				return IfcDerivedUnitEnum.ACCELERATIONUNIT; 
			}
			set { SetAttribute("UnitType", value); }
		}

		public IfcLabel UserDefinedType
		{
			get { return (IfcLabel)((string)Attributes["UserDefinedType"]); }
			set { SetAttribute("UserDefinedType", (string)value); }
		}

		public IfcLabel Name
		{
			get { return (IfcLabel)((string)Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}

		public Aggregate<IfcDerivedUnitElement> Elements
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (aggElements == null) return null; return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcDerivedUnitElement>>(aggElements); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetAggregateAttribute(this, "Elements", value); aggElements = value; }
		}

		protected override void LoadValues(DataRow row)
		{
			var columns = row.Table.Columns;
			long? aggregationId;
			aggregationId = null;
			if(columns.Contains("Elements")) aggregationId = row.Field<long?>("Elements");
			// The column may be absent or null; either way the cache stays null and Elements
			// returns null.
			if (aggregationId.HasValue) aggElements = ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcDerivedUnitElement>>(aggregationId.Value, false);
		}

	}
}
