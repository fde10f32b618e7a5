using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertyTableValue
	/// </summary>
	public class IfcPropertyTableValue : IfcSimpleProperty
	{
		#region Accessors

		/// <summary>
		/// A textual description of the expression, used to derive the table's value from nominal values using one or more mathematical operations.
		/// </summary>
		public IfcText Expression
		{
			get
			{
				// A missing expression gives a null string before the cast.
				return (IfcText)(string)this.Attributes["Expression"];
			}
			set
			{
				this.SetAttribute<string>("Expression", (string)value);
			}
		}

		/// <summary>
		/// An indication of how one value in the table should be interpolated to arrive at a value which is between the values in the values lists.
		/// </summary>
		public IfcCurveInterpolationEnum? CurveInterpolation
		{
			get
			{
				// Accepts either a stored name string or a boxed enum value.
				object val = this.Attributes["CurveInterpolation"];
				// Names are matched case-sensitively. Anything unmatched returns null rather than
				// throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcCurveInterpolationEnum), val))
					return (IfcCurveInterpolationEnum)Enum.Parse(typeof(IfcCurveInterpolationEnum),(string)val);
				else if (val is IfcCurveInterpolationEnum)
					return (IfcCurveInterpolationEnum)val;
				return null;
			}
			set
			{
				this.SetAttribute<IfcCurveInterpolationEnum?>("CurveInterpolation", value);
			}
		}

		/// <summary>
		/// List of sets of inputs (for which nominal values will be known) that are used to look up outputs in the table.
		/// </summary>
		/// <remarks>
		/// Each set contains one or more of the numbers ( represented as IfcLabel) that define its value. Each set is the same size, so the list can be treated as a table of values. The sets are denoted as C-order tuples, e.g. by the notation
		/// DefiningValues = ( (1.1, 1.0), (1.2, 1.1), (1.3, 1.0),...)
		/// </remarks>
		public Aggregate<object> DefiningValues
		{
			get
			{
				EnsureLoaded();
				// DefiningValues and DefinedValues are loaded independently. One may be null while
				// the other is set, so a table with matching row counts is not guaranteed here.
				if (this.aggDefiningValues == null) return null;
				return ObjectStore.Get<Aggregate<object>>(this.aggDefiningValues);
			}
			set
			{
				// Writes through to the store first, then caches. Both steps are needed for the
				// getter to see the new aggregate.
				ObjectStore.SetAggregateAttribute<object>(this, "DefiningValues", value);
				this.aggDefiningValues = value;
			}
		}

		/// <summary>
		/// List of sets of outputs that are determined by using the defining values as input to the table.
		/// </summary>
		/// <remarks>
		/// Each set contain one or more of the numbers ( represented as IfcLabel) that define its value. Each set is the same size, so the list can be treated as a table of values. Each set has the same size as the sets in the DefiningValues attribute. The sets are denoted as C-order tuples, e.g. by the notation
		/// DefinedValue = ( (1.0E4, 1.0), (1.1E4, 1.1), (1.2E4, 1.0)...)
		/// </remarks>
		public Aggregate<object> DefinedValues
		{
			get
			{
				EnsureLoaded();
				// Null when the row carried no DefinedValues key. Pairing by position with
				// DefiningValues is up to the caller.
				if (this.aggDefinedValues == null) return null;
				return ObjectStore.Get<Aggregate<object>>(this.aggDefinedValues);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<object>(this, "DefinedValues", value);
				this.aggDefinedValues = value;
			}
		}

		/// <summary>
		/// The units of the DefiningValues sets.
		/// </summary>
		/// <remarks>
		/// The units can be derived in the following ways: |Is the subtype of quantity (IFC, then the units is given by the Units attribute value, if defined in the subtypes, or a derived unit is given by the Units component of the IfcElementQuantity instance pointed to by the QuantityDefinition inverse attribute; Is the IfcPropertySingleValue subtype, then the Units is given by the Units component.
		/// If not defined it is derived by the default unit for the type of the NominalValue (IfcValue) attribute.
		/// </remarks>
		public IfcUnit DefiningUnit
		{
			get
			{
				this.EnsureLoaded();
				// Null when no defining unit was loaded or set.
				if (this.refDefiningUnit == null) return null;
				// Resolves the placeholder created in LoadValues into the unit instance on each
				// read.
				return (IfcUnit)ObjectStore.Get(this.refDefiningUnit);
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "DefiningUnit", (Instance)value);
				this.refDefiningUnit = value;
			}
		}

		/// <summary>
		/// The units of the DefinedValue sets.
		/// </summary>
		/// <remarks>
		/// The units can be derived in the following ways: Is the subtype of quantity (IfcPhysicalSimpleQuantity), then the units is given by the Units attribute value, if defined in the subtypes, or a derived unit is given by the Units component of the IfcElementQuantity instance pointed to by the QuantityDefinition inverse attribute; Is the IfcPropertySingleValue subtype, then the Units is given by the Units component. If not defined it is derived by the default unit for the type of the NominalValue (IfcValue) attribute.
		/// </remarks>
		public IfcUnit DefinedUnit
		{
			get
			{
				this.EnsureLoaded();
				// Null when no defined unit was loaded or set; it is independent of DefiningUnit.
				if (this.refDefinedUnit == null) return null;
				return (IfcUnit)ObjectStore.Get(this.refDefinedUnit);
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "DefinedUnit", (Instance)value);
				this.refDefinedUnit = value;
			}
		}

		#endregion
		#region Aggregate references

		private Aggregate<object> aggDefiningValues;
		private Aggregate<object> aggDefinedValues;

		#endregion
		#region Instance references

		private IInstance refDefiningUnit;
		private IInstance refDefinedUnit;

		#endregion
		/// <summary>
		/// Loads simple (non aggregate) attributes from a newly loaded <see cref="DataRow"/>.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Call base class to load simple attributes.
			base.LoadValues(row);

			// Each of the four columns is optional. Every one is tested before its field is read.
			DataColumnCollection columns = row.Table.Columns;

			// Update the aggregration of IfcPropertyTableValue.DefiningValues
			System.Nullable<long> invDefiningValues = null;
			if (columns.Contains("DefiningValues"))
				invDefiningValues = row.Field<System.Nullable<long>>("DefiningValues");
			if (invDefiningValues != null)
			{
				// Stores only the aggregate key; the table values are fetched when the accessor is
				// read.
				this.aggDefiningValues = ObjectStore.Get<Aggregate<object>>(invDefiningValues.Value);
			}
			// Update the aggregration of IfcPropertyTableValue.DefinedValues
			System.Nullable<long> invDefinedValues = null;
			if (columns.Contains("DefinedValues"))
				invDefinedValues = row.Field<System.Nullable<long>>("DefinedValues");
			if (invDefinedValues != null)
			{
				this.aggDefinedValues = ObjectStore.Get<Aggregate<object>>(invDefinedValues.Value);
			}

			// Populate IfcPropertyTableValue.DefiningUnit
			System.Nullable<long> valDefiningUnit = null;
			if (columns.Contains("DefiningUnit"))
				valDefiningUnit = row.Field<System.Nullable<long>>("DefiningUnit");
			if (valDefiningUnit != null)
			{
				// Unit references are kept as id placeholders until first access, matching the
				// single-value property.
				this.refDefiningUnit = new Unknown(valDefiningUnit.Value);
			}
			// Populate IfcPropertyTableValue.DefinedUnit
			System.Nullable<long> valDefinedUnit = null;
			if (columns.Contains("DefinedUnit"))
				valDefinedUnit = row.Field<System.Nullable<long>>("DefinedUnit");
			if (valDefinedUnit != null)
			{
				// A null DefinedUnit column leaves any previous reference in place.
				this.refDefinedUnit = new Unknown(valDefinedUnit.Value);
			}
		}
	}
}
