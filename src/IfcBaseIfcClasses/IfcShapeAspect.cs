/*
 * Describes one aspect of a shape, with a name, a description, a logical flag, a list of shape
 * models and a link to the product shape it belongs to, plus an inverse list of external
 * references. Plain values live in the Attributes map. The shape models, the owning shape and the
 * inverse list are kept in backing fields and resolved through ObjectStore after EnsureLoaded.
 * LoadValues fills those three fields from a spreadsheet row. The inverse list has no setter, so
 * that row is the only source for it.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShapeAspect
	/// </summary>
	public partial class IfcShapeAspect : Instance, IfcResourceObjectSelect
	{
		[DataMember(Order=0)]
		public IfcLabel Name
		{
			get
			{
				// Reads the raw Attributes entry as a string and converts it to IfcLabel, so the
				// stored object must be a string or null, or the cast throws.
				return (IfcLabel) (string) this.Attributes["Name"];
			}
			set
			{
				this.SetAttribute("Name", (string)value);
			}
		}
		[DataMember(Order=1)]
		public IfcText Description
		{
			get
			{
				return (IfcText) (string) this.Attributes["Description"];
			}
			set
			{
				this.SetAttribute("Description", (string)value);
			}
		}
		[DataMember(Order=2)]
		public IfcLogical ProductDefinitional
		{
			get
			{
				// The stored object must be a boxed bool or null. Null is passed on to the
				// IfcLogical conversion.
				return (IfcLogical) (Nullable<bool>) this.Attributes["ProductDefinitional"];
			}
			set
			{
				this.SetAttribute<Nullable<bool>>("ProductDefinitional", (Nullable<bool>)value);
			}
		}

		/// <summary>
		/// Keeps the aggregate exactly as it was assigned or as the store returned it while
		/// loading.
		/// </summary>
		private Aggregate<IfcShapeModel> aggShapeRepresentations;
		[DataMember(Order = 3)]
		public Aggregate<IfcShapeModel> ShapeRepresentations
		{
			get
			{
				EnsureLoaded();
				if (this.aggShapeRepresentations == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcShapeModel>>(this.aggShapeRepresentations);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcShapeModel>(this, "ShapeRepresentations", value);
				this.aggShapeRepresentations = value;
			}
		}

		/// <summary>
		/// Typed as IInstance because the target is a select type. The setter stores the assigned
		/// object itself, while LoadValues stores an Unknown built from an id.
		/// </summary>
		private IInstance refPartOfProductDefinitionShape;
		[DataMember(Order = 4)]
		public IfcProductRepresentationSelect PartOfProductDefinitionShape
		{
			get
			{
				EnsureLoaded();
				if (this.refPartOfProductDefinitionShape == null) { return null; }
				// The non-generic Get returns an untyped instance, and the explicit cast throws
				// InvalidCastException if that instance does not implement
				// IfcProductRepresentationSelect.
				return (IfcProductRepresentationSelect)ObjectStore.Get(this.refPartOfProductDefinitionShape);
			}
			set
			{
				// The select value must also derive from Instance, or this cast throws before
				// anything is recorded.
				ObjectStore.SetInstanceAttribute(this, "PartOfProductDefinitionShape", (Instance)value);
				this.refPartOfProductDefinitionShape = value;
			}
		}

		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
		/// <summary>
		/// INVERSE 	
		/// </summary>
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences
		{
			get
			{
				EnsureLoaded();
				if (this.invAggHasExternalReferences == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(this.invAggHasExternalReferences);
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Reads only the three reference columns. Name, Description and ProductDefinitional
			// are taken from Attributes and are not handled here.
			DataColumnCollection cols = row.Table.Columns;
			if (cols.Contains("ShapeRepresentations"))
			{
				long? ptrShapeRepresentations = row.Field<long?>("ShapeRepresentations");
				if (ptrShapeRepresentations.HasValue)
				{
					this.aggShapeRepresentations = ObjectStore.Get<Aggregate<IfcShapeModel>>(ptrShapeRepresentations.Value);
				}
			}

			if (cols.Contains("PartOfProductDefinitionShape"))
			{
				long? ptrPartOfProductDefinitionShape = row.Field<long?>("PartOfProductDefinitionShape");
				if (ptrPartOfProductDefinitionShape.HasValue)
				{
					// Only the id is kept. The owning shape is resolved on the first read of
					// PartOfProductDefinitionShape.
					this.refPartOfProductDefinitionShape = new Unknown(ptrPartOfProductDefinitionShape.Value);
				}
			}

			if (cols.Contains("HasExternalReferences"))
			{
				long? ptrHasExternalReferences = row.Field<long?>("HasExternalReferences");
				if (ptrHasExternalReferences.HasValue)
				{
					// The inverse list has no setter, so this load path is the only place that can
					// fill it.
					this.invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(ptrHasExternalReferences.Value);
				}
			}
		}
		
		public IfcShapeAspect() {}
	}
}
