using System;
using System.Data;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// This entity supplies 2D or a limited 3D graphical information that is not specifically related to a particular building element and that is used to document the building model. The graphical information is either draughting or model graphics being used in the documentation context. This graphical information is almost always view specific. The entity supplies an annotation item to a building model using a specific graphical style, but does not include semantic meaning.
	/// </summary>
	/// <remarks>
	///  Consider for each item the simple administrative single space structure in which arrangement two invisible rooms on each floor, which is an annotation space, are used that carry curves (inventory) and which conceptually are not linked to either the project or site level. 
	/// </remarks>
	public class IfcAnnotation : IfcProduct
	{
		/// <summary>
		/// Identifies the predefined types of an annotation from which the type required may be set.
		/// </summary>
		/// <value>
		/// GRAPHIC, ASSUMPTION,CALLOUT, DIMENSION, DRAUGHTING, HIGHLIGHTED, LEADER, INVENTORY, SYMBOL, TABULATION, USERDEFINED
		/// </value>
		/// <remarks>
		/// Presently, the allowable PredefinedType values are limited to those shown, subsequently additional values may be added without and IFC schema change.
		/// </remarks>
		public IfcAnnotationTypeEnum? PredefinedType
		{
			// The getter returns null for an absent, empty or unknown value. It accepts either a
			// member-name string or a boxed enum.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Enum.IsDefined on a string is an exact name match, which keeps Enum.Parse from
				// throwing on bad input.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAnnotationTypeEnum), temp))
				{
					return (IfcAnnotationTypeEnum)Enum.Parse(typeof(IfcAnnotationTypeEnum), str);
				}
				if(temp is IfcAnnotationTypeEnum)
				{
					return (IfcAnnotationTypeEnum)temp;
				}
				return null;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}

		/// <summary>
		///  The inverse relationship to the aggregation of the structural element being used (could be established to a building, building storey or to a fire space explicitly).
		/// </summary>
		/// <value>
		/// A bidirectional SET of 0 to unlimited IfcRelContainedInSpatialStructure with one or more IfcSpatialStructureElements relates a spatial structure element aggregating elements.
		/// 
		/// Attribute defined at supertype: IfcProduct.ContainedInStructure.
		/// </value>
		private Aggregate<IfcRelContainedInSpatialStructure> invAggContainedInStructure;
		/// <summary>
		///  The inverse relationship to the aggregation of the structural element being used (could be established to a building, building storey or to a fire space explicitly).
		/// </summary>
		/// <value>
		/// A bidirectional SET of 0 to unlimited IfcRelContainedInSpatialStructure with one or more IfcSpatialStructureElements relates a spatial structure element aggregating elements.
		/// 
		/// Attribute defined at supertype: IfcProduct.ContainedInStructure.
		/// </value>
		public Aggregate<IfcRelContainedInSpatialStructure> ContainedInStructure
		{
			// This relationship is read-only here; it has no setter and is filled only from the
			// loaded row.
			get
			{
				// EnsureLoaded populates the aggregate field from the row before the null test.
				this.EnsureLoaded();
				// The getter returns null, not an empty aggregate, when the row had no value for
				// this relationship.
				if (invAggContainedInStructure == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>(invAggContainedInStructure);
			}
		}

		/// <summary>
		/// This chains to the base loader, then resolves the containment aggregate by id when the
		/// column is present.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cs = row.Table.Columns;
			long? invAggContainedInStructureId = null;
			// Tables without this column are tolerated; Field would throw ArgumentException
			// otherwise.
			if (cs.Contains("ContainedInStructure"))
			{
				invAggContainedInStructureId = row.Field<long?>("ContainedInStructure");
			}
			// A null id leaves any previously loaded aggregate in place.
			if (invAggContainedInStructureId.HasValue)
			{
				invAggContainedInStructure = ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>(invAggContainedInStructureId.Value, false, null);
			}
		}
	}
}
