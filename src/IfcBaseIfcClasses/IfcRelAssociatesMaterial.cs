namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatedMaterial defines the association of material in any form and the elements this material is referring to. It is used either at instance level, where the individual instances are assigned to material constraints, or at type level, were the material is assigned to the type. For detail usage please refer to the use definition of IfcMaterial.
	/// NOTE :ÿThere is no direct relationship to spaces that are specific parts of a buildings and part of the spatial decomposition, each may have an associated material. This material can be associated to the instance of the IfcSpace using the IfcRelAssignsToProduct relationship.ÿ
	/// </summary>
	public class IfcRelAssociatesMaterial : IfcRelAssociates
	{
		/// <summary>
		/// General instance field because the material is a select of several material forms;
		/// loading keeps only the id.
		/// </summary>
		private IInstance refRelatingMaterial;

		/// <summary>
		/// Set of data describing the material. The association may be to one of IfcMaterial, IfcMaterialList or IfcMaterialLayerSetUsage, depending on the type of information that is included with the relationship. For detail usage please refer to the use definition of IfcMaterial
		/// NOTE : Within earlier versions (IFC2x2 and before) the IfcRelAssociatedMaterial has specifically allowed the ReltingMaterial to be IfcMaterialConstraint. With IFC2x3 the entity IfcMaterialConstraint has been removed. Using the informal proposition task, the details of the previous material constraint can be mapped to the IfcMaterial entity using the UsageContext and the various IfcMaterialProperties. Constraint information that could not be mapped into the IfcMaterial, will be placed within the IfcRelAssociates.ÿ
		/// </summary>
		public IfcMaterialSelect RelatingMaterial
		{
			get
			{
				// Without loading first, a material stored in the row would read as unset.
				EnsureLoaded();
				if (refRelatingMaterial == null) return null;
				// The untyped store result is cast to the select type; a stored object outside the
				// select makes this cast throw.
				return (IfcMaterialSelect)ObjectStore.Get(refRelatingMaterial);
			}
			set
			{
				// The value is cast to Instance for the store call, and the field keeps the given
				// object rather than an id.
				ObjectStore.SetInstanceAttribute(this, "RelatingMaterial", (Instance)value);
				refRelatingMaterial = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingMaterial;
			intRelatingMaterial = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the material unset, and the getter then returns
			// null.
			if (cols.Contains("RelatingMaterial")) intRelatingMaterial = row.Field<long?>("RelatingMaterial");
			#pragma warning restore CS0162
			// Only the id is wrapped here; the material is resolved when the getter runs.
			if (intRelatingMaterial != null) refRelatingMaterial = new Unknown((long)intRelatingMaterial);
		}
	}

}
