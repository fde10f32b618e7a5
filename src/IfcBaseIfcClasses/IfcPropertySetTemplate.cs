using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertySetTemplate
	/// </summary>
	public class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
	{
		#region Accessors

		/// <summary>
		/// Enumeration indicating whether this property set template is intended to apply to type (PSET_TYPEDRIVENONLY), occurrence (PSET_OCCURRENCEDRIVEN), or both (PSET_TYPEDRIVENOVERRIDE).
		/// </summary>
		public IfcPropertySetTemplateTypeEnum? TemplateType
		{
			get
			{
				// Stored values may be the enum's name as a string, or an already boxed enum from
				// the setter.
				object val = this.Attributes["TemplateType"];
				// Enum.IsDefined with a string matches names exactly and is case-sensitive. An
				// unknown or differently cased name falls through and yields null instead of
				// throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPropertySetTemplateTypeEnum), val))
					return (IfcPropertySetTemplateTypeEnum)Enum.Parse(typeof(IfcPropertySetTemplateTypeEnum),(string)val);
				else if (val is IfcPropertySetTemplateTypeEnum)
					return (IfcPropertySetTemplateTypeEnum)val;
				// Null covers an unset attribute, an empty string and any unrecognised value
				// alike.
				return null;
			}
			set
			{
				this.SetAttribute<IfcPropertySetTemplateTypeEnum?>("TemplateType", value);
			}
		}

		/// <summary>
		/// Textual reference to the objects to which the property set template applies, e.g. IfcBeam, IfcElementQuantity. It has to be formalized as as IFC entity name and its uppercase.
		/// </summary>
		public IfcIdentifier ApplicableEntity
		{
			get
			{
				// A missing attribute gives a null string, which is then cast to the identifier
				// type.
				return (IfcIdentifier)(string)this.Attributes["ApplicableEntity"];
			}
			set
			{
				this.SetAttribute<string>("ApplicableEntity", (string)value);
			}
		}

		/// <summary>
		/// References to the IfcPropertyTemplate instances referenced by the property set template.
		/// </summary>
		/// <remarks>
		/// The optional references to IfcPropertyTemplate instances that already defines the individual property template to be defined by the specific property set. The selection of the PrimaryMeasureType and the SecondaryMeasureType in the IfcPropertyTemplate provides the range of alternative measure type to represent the value of the property solely to the assigned IfcSimplePropertyTemplate. If used, the structure is that of a directed, non cyclical graph (DAG).
		/// </remarks>
		public Aggregate<IfcPropertyTemplate> HasPropertyTemplates
		{
			get
			{
				// Loads the row first, so a template read before its row loads still sees its
				// stored aggregate key.
				EnsureLoaded();
				if (this.aggHasPropertyTemplates == null) return null;
				return ObjectStore.Get<Aggregate<IfcPropertyTemplate>>(this.aggHasPropertyTemplates);
			}
			set
			{
				// The store is updated before the cached field, so a throwing store call leaves
				// the field unchanged.
				ObjectStore.SetAggregateAttribute<IfcPropertyTemplate>(this, "HasPropertyTemplates", value);
				this.aggHasPropertyTemplates = value;
			}
		}

		#endregion
		#region Aggregate references

		private Aggregate<IfcPropertyTemplate> aggHasPropertyTemplates;

		#endregion
		#region Inverse attribute collections

		private Aggregate<IfcRelDefinesByTemplate> invAggDefines;

		/// <summary>
		/// Reference(s) to the IfcRelDefinesByTemplate relationship instance(s) that use this IfcPropertySetTemplate instance for port creation of a property set instance from this template.
		/// </summary>
		/// <remarks>
		/// The instantiated property set instances are contained in occurring objects, due to the IfcRelDefinesByProperties relationship. The instances do not reference back to the template.
		/// </remarks>
		public Aggregate<IfcRelDefinesByTemplate> Defines
		{
			get
			{
				EnsureLoaded();
				// Null when no relationship key was loaded; templates never used for instantiation
				// have none.
				if (this.invAggDefines == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByTemplate>>(this.invAggDefines);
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

			DataColumnCollection columns = row.Table.Columns;

			// Update the aggregration of IfcPropertySetTemplate.HasPropertyTemplates
			System.Nullable<long> invHasPropertyTemplates = null;
			// A missing column is skipped, so schemas without this aggregate still load.
			if (columns.Contains("HasPropertyTemplates"))
				invHasPropertyTemplates = row.Field<System.Nullable<long>>("HasPropertyTemplates");
			if (invHasPropertyTemplates != null)
			{
				// Despite the "inv" prefix, this is the forward aggregate behind
				// HasPropertyTemplates.
				this.aggHasPropertyTemplates = ObjectStore.Get<Aggregate<IfcPropertyTemplate>>(invHasPropertyTemplates.Value);
			}
			// Update the inverse aggregation of IFCPROPERTYSETTEMPLATE::DEFINES from IFCPROPERTYSETTEMPLATE.DEFINES 
			System.Nullable<long> invDefines = null;
			if (columns.Contains("Defines"))
				invDefines = row.Field<System.Nullable<long>>("Defines");
			if (invDefines != null)
			{
				this.invAggDefines = ObjectStore.Get<Aggregate<IfcRelDefinesByTemplate>>(invDefines.Value);
			}
		}
	}
}
