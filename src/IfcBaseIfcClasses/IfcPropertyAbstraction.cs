/*
 * Abstract root of IfcProperty and IfcPropertyEnumeration, carrying one read-only inverse
 * collection of external reference relationships. LoadValues reads it from an optional
 * HasExternalReferences column, and the getter resolves it through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcPropertyAbstraction : Instance, IfcResourceObjectSelect, ISelectClass, IInstance // ENTITY
	{
		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences
		{
			get
			{
				EnsureLoaded();
				if (invAggHasExternalReferences == null) return null;
				return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReferences);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			// IfcProperty and IfcPropertyEnumeration call this first from their own LoadValues.
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varHasExternalReferences = (long?)null; 
			if (dataColumnCollection.Contains("HasExternalReferences")) 
				varHasExternalReferences = row.Field<long?>("HasExternalReferences"); 
			if (varHasExternalReferences != null) 
				invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>((long)varHasExternalReferences, false, null);
		}
	}
}
