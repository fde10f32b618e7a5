/*
 * Describes how a material profile set is applied. CardinalPoint and ReferenceExtent are stored as
 * nullable numbers in Attributes, and the referenced set is cached in refForProfileSet. LoadValues
 * fills that cache from the ForProfileSet id column after the base loader runs, and the getter
 * ensures loading before resolving it through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition
	{    
		private IfcMaterialProfileSet refForProfileSet;

		/// <summary>
		/// The stored value is cast to Int32? before conversion, so an unset attribute passes null
		/// into the IfcCardinalPointReference conversion.
		/// </summary>
		public IfcCardinalPointReference CardinalPoint { get { return (IfcCardinalPointReference)(Int32?)Attributes["CardinalPoint"]; } set { SetAttribute("CardinalPoint", (Int32?)value); } }

		public IfcPositiveLengthMeasure ReferenceExtent { get { return (IfcPositiveLengthMeasure)(Double?)Attributes["ReferenceExtent"]; } set { SetAttribute("ReferenceExtent", (Double?)value); } }
		public IfcMaterialProfileSet ForProfileSet
		{
			get
			{
				EnsureLoaded();
				if (refForProfileSet != null) return ObjectStore.Get<IfcMaterialProfileSet>(refForProfileSet);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "ForProfileSet", value);
				refForProfileSet = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> id = null;
		    if (cols.Contains("ForProfileSet")) id = row.Field<Nullable<Int64>>("ForProfileSet");
			if (id != null) refForProfileSet = ObjectStore.Get<IfcMaterialProfileSet>(id.Value);
		}
	}
}
