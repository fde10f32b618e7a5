/*
 * Relates one material to a set of related materials, with a MaterialExpression label kept in
 * Attributes. The relating material and the related-materials aggregate are cached fields, which
 * LoadValues fills from their id columns after the base loader runs. Getters call EnsureLoaded and
 * resolve the cache through ObjectStore, and setters write to the store before updating the cache.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialRelationship : IfcResourceLevelRelationship
	{
			
		private IfcMaterial refRelatingMaterial;
		private Aggregate<IfcMaterial> aggRelatedMaterials;

		public IfcLabel MaterialExpression { get { return (IfcLabel)(String)Attributes["MaterialExpression"]; } set { SetAttribute("MaterialExpression", (String)value); } }
		public IfcMaterial RelatingMaterial
		{
			get
			{
				EnsureLoaded();
				if (refRelatingMaterial != null) return ObjectStore.Get<IfcMaterial>(refRelatingMaterial);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "RelatingMaterial", value);
				refRelatingMaterial = value;
			}
		}
		public Aggregate<IfcMaterial> RelatedMaterials
		{
			get
			{
				EnsureLoaded();
				if (aggRelatedMaterials != null) return ObjectStore.Get<Aggregate<IfcMaterial>>(aggRelatedMaterials);
				return null;
			}
			set
			{
				// Aggregates go through SetAggregateAttribute rather than SetInstanceAttribute,
				// typed by the element type IfcMaterial.
				ObjectStore.SetAggregateAttribute<IfcMaterial>(this, "RelatedMaterials", value);
				aggRelatedMaterials = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> rmid = null;
		    if (cols.Contains("RelatingMaterial")) rmid = row.Field<Nullable<Int64>>("RelatingMaterial");
			if (rmid != null) refRelatingMaterial = ObjectStore.Get<IfcMaterial>(rmid.Value);

		    Nullable<Int64> rdid = null;
		    if (cols.Contains("RelatedMaterials")) rdid = row.Field<Nullable<Int64>>("RelatedMaterials");
			if (rdid != null) aggRelatedMaterials = ObjectStore.Get<Aggregate<IfcMaterial>>(rdid.Value);
		}
	}
}
