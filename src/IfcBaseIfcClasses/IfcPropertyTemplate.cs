using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertyTemplate
	/// </summary>
	public abstract class IfcPropertyTemplate : IfcPropertyTemplateDefinition
	{
		#region Inverse attribute collections

		private Aggregate<IfcComplexPropertyTemplate> invAggPartOfComplexTemplate;
		private Aggregate<IfcPropertySetTemplate> invAggPartOfPsetTemplate;

		/// <summary>
		/// Inverse references from IfcComplexPropertyTemplate to which the property template belongs.
		/// </summary>
		/// <remarks>
		/// A property template can either be part of a complex property template, or can be shared to be part of multiple property templates. Therefore only one of the two inverses PartOfComplexTemplate and PartOfPsetTemplate can contain entries, and actually only one entry shall be used.
		/// </remarks>
		public Aggregate<IfcComplexPropertyTemplate> PartOfComplexTemplate
		{
			get
			{
				EnsureLoaded();
				// Returns null rather than an empty collection when no key was loaded.
				if (this.invAggPartOfComplexTemplate == null) return null;
				return ObjectStore.Get<Aggregate<IfcComplexPropertyTemplate>>(this.invAggPartOfComplexTemplate);
			}
		}


		/// <summary>
		/// Inverse references from IfcPropertySetTemplate. to which the property template belongs.
		/// </summary>
		/// <remarks>
		/// A property template is part of a property sest template, or can be shared to be part of multiple property sest templates. Therefore only one of the two inverses PartOfComplexTemplate and PartOfPsetTemplate can contain entries, and actually only one entry shall be used.
		/// </remarks>
		public Aggregate<IfcPropertySetTemplate> PartOfPsetTemplate
		{
			get
			{
				EnsureLoaded();
				// PartOfComplexTemplate and PartOfPsetTemplate are loaded independently. Nothing
				// here enforces that only one of them is populated.
				if (this.invAggPartOfPsetTemplate == null) return null;
				return ObjectStore.Get<Aggregate<IfcPropertySetTemplate>>(this.invAggPartOfPsetTemplate);
			}
		}

		#endregion
		/// <summary>
		/// Loads simple (non aggregate) attributes from a newly loaded <see cref="DataRow"/>.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Call base class to load simple attributes.
			base.LoadValues(row);

			// Both inverse columns are optional in the row schema.
			DataColumnCollection columns = row.Table.Columns;

			// Update the inverse aggregation of IFCPROPERTYTEMPLATE::PARTOFCOMPLEXTEMPLATE from IFCPROPERTYTEMPLATE.PARTOFCOMPLEXTEMPLATE 
			System.Nullable<long> invPartOfComplexTemplate = null;
			if (columns.Contains("PartOfComplexTemplate"))
				invPartOfComplexTemplate = row.Field<System.Nullable<long>>("PartOfComplexTemplate");
			if (invPartOfComplexTemplate != null)
			{
				// Only the aggregate key is kept; its members resolve lazily through ObjectStore.
				this.invAggPartOfComplexTemplate = ObjectStore.Get<Aggregate<IfcComplexPropertyTemplate>>(invPartOfComplexTemplate.Value);
			}
			// Update the inverse aggregation of IFCPROPERTYTEMPLATE::PARTOFPSETTEMPLATE from IFCPROPERTYTEMPLATE.PARTOFPSETTEMPLATE 
			System.Nullable<long> invPartOfPsetTemplate = null;
			if (columns.Contains("PartOfPsetTemplate"))
				invPartOfPsetTemplate = row.Field<System.Nullable<long>>("PartOfPsetTemplate");
			if (invPartOfPsetTemplate != null)
			{
				// A null key keeps whatever value the field already held.
				this.invAggPartOfPsetTemplate = ObjectStore.Get<Aggregate<IfcPropertySetTemplate>>(invPartOfPsetTemplate.Value);
			}
		}
	}
}
