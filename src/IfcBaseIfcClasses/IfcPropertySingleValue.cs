using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertySingleValue
	/// </summary>
	public class IfcPropertySingleValue : IfcSimpleProperty
	{
		#region Accessors

		/// <summary>
		/// Numeric or textual value of the property as taken from an appropriate source.
		/// </summary>
		/// <remarks>
		/// It shall be either of type IfcValue, or - as ammendment 2 - one of the types IfcObjectReference or IfcExternalReference.
		/// </remarks>
		public object NominalValue
		{
			get
			{
				// Returned as stored, with no type conversion. Callers must inspect the runtime
				// type themselves.
				return (object)this.Attributes["NominalValue"];
			}
			set
			{
				this.SetAttribute<object>("NominalValue", (object)value);
			}
		}

		/// <summary>
		/// The Unit component provides the unit of the NominalValue of the IfcPropertySingleValue.
		/// </summary>
		/// <remarks>
		/// The unit can be derived in the following ways: Is the subtype of quantity (IfcPhysicalQuantity), then the unit is given by the Unit attribute value, if defined in the subtypes, or a derived unit is given by the Unit component of the IfcElementQuantity instance pointed to by the QuantityDefinition inverse attribute. Is the IfcPropertySingleValue subtype, then the Unit is given by the Unit component. If not defined it is derived by the default unit for the type of the NominalValue (IfcValue) attribute.
		/// </remarks>
		public IfcUnit Unit
		{
			get
			{
				this.EnsureLoaded();
				// Null means no unit was recorded. Resolving a default unit for the value type is
				// left to the caller.
				if (this.refUnit == null) return null;
				// refUnit may hold only an Unknown placeholder carrying the row id.
				// ObjectStore.Get turns it into the actual unit instance.
				return (IfcUnit)ObjectStore.Get(this.refUnit);
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "Unit", (Instance)value);
				// The setter caches the resolved instance itself, replacing any placeholder from
				// loading.
				this.refUnit = value;
			}
		}

		#endregion
		#region Instance references

		private IInstance refUnit;

		#endregion
		/// <summary>
		/// Loads simple (non aggregate) attributes from a newly loaded <see cref="DataRow"/>.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Call base class to load simple attributes.
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			// Populate IfcPropertySingleValue.Unit
			System.Nullable<long> valUnit = null;
			if (columns.Contains("Unit"))
				valUnit = row.Field<System.Nullable<long>>("Unit");
			if (valUnit != null)
			{
				// Only the id is known at load time, so a placeholder stands in until the getter
				// resolves it. This avoids loading the unit entity eagerly.
				this.refUnit = new Unknown(valUnit.Value);
			}
		}
	}
}
