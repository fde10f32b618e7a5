/*
 * Exposes two read-only inverse collections of a product shape definition, the products that use
 * it and its shape aspects, on top of the name, description and representations it inherits.
 * LoadValues reads their aggregate ids from a data row after the base class has read its own
 * columns. Each getter resolves the cached aggregate through ObjectStore on every call.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{	
	public class IfcProductDefinitionShape : IfcProductRepresentation, IfcProductRepresentationSelect, ISelectClass, IInstance // ENTITY
	{
		private Aggregate<IfcProduct> invAggShapeOfProduct;
		public Aggregate<IfcProduct> ShapeOfProduct
		{
			get
			{
				EnsureLoaded();
				if (invAggShapeOfProduct == null) return null;
				return ObjectStore.Get<Aggregate<IfcProduct>>(invAggShapeOfProduct);
			}
		}

		private Aggregate<IfcShapeAspect> invAggHasShapeAspects;
		public Aggregate<IfcShapeAspect> HasShapeAspects
		{
			get
			{
				EnsureLoaded();
				if (invAggHasShapeAspects == null) return null;
				return ObjectStore.Get<Aggregate<IfcShapeAspect>>(invAggHasShapeAspects);
			}
		}

		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varShapeOfProduct = (long?)null; 
			// A missing column or a DBNull cell leaves the id null, so the field keeps its earlier
			// value and the getter may return null.
			if (dataColumnCollection.Contains("ShapeOfProduct")) 
				varShapeOfProduct = row.Field<long?>("ShapeOfProduct"); 
			if (varShapeOfProduct != null) 
				invAggShapeOfProduct = ObjectStore.Get<Aggregate<IfcProduct>>((long)varShapeOfProduct, false, null);
			long? varHasShapeAspects = (long?)null; 
			if (dataColumnCollection.Contains("HasShapeAspects")) 
				varHasShapeAspects = row.Field<long?>("HasShapeAspects"); 
			if (varHasShapeAspects != null) 
				invAggHasShapeAspects = ObjectStore.Get<Aggregate<IfcShapeAspect>>((long)varHasShapeAspects, false, null);
		}
	}
}
