/*
 * Abstract property definition derived from IfcRoot, with two read-only inverse collections of
 * IfcRelDeclares and IfcRelAssociates relationships. LoadValues reads their aggregate ids after
 * the base columns, and the getters resolve them through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcPropertyDefinition : IfcRoot, IfcDefinitionSelect, ISelectClass, IInstance // ENTITY
	{
		private Aggregate<IfcRelDeclares> invAggHasContext;
		public Aggregate<IfcRelDeclares> HasContext
		{
			get
			{
				EnsureLoaded();
				if (invAggHasContext == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDeclares>>(invAggHasContext);
			}
		}

		private Aggregate<IfcRelAssociates> invAggHasAssociations;
		public Aggregate<IfcRelAssociates> HasAssociations
		{
			get
			{
				EnsureLoaded();
				if (invAggHasAssociations == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelAssociates>>(invAggHasAssociations);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			// For either column, a missing column or a DBNull value keeps the current field, so
			// reloading from a row without the column does not clear an earlier aggregate.
			long? varHasContext = (long?)null; 
			if (dataColumnCollection.Contains("HasContext")) 
				varHasContext = row.Field<long?>("HasContext"); 
			if (varHasContext != null) 
				invAggHasContext = ObjectStore.Get<Aggregate<IfcRelDeclares>>((long)varHasContext, false, null);
			long? varHasAssociations = (long?)null; 
			if (dataColumnCollection.Contains("HasAssociations")) 
				varHasAssociations = row.Field<long?>("HasAssociations"); 
			if (varHasAssociations != null) 
				invAggHasAssociations = ObjectStore.Get<Aggregate<IfcRelAssociates>>((long)varHasAssociations, false, null);
		}	
	}
}
