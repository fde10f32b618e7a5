/*
 * Abstract base that holds a representation's Name and Description as string attributes and its
 * Representations aggregate. The aggregate is cached in a field, written through ObjectStore by
 * the setter and filled from a data row by LoadValues.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcProductRepresentation : Instance // ENTITY
	{
		public IfcLabel Name
		{
			get => (IfcLabel)(string)Attributes["Name"];
			set => SetAttribute("Name", (System.String)value);
		}

		public IfcText Description
		{
			get => (IfcText)(string)Attributes["Description"];
			set => SetAttribute("Description", (System.String)value);
		}

		private Aggregate<IfcRepresentation> aggRepresentations;
		public Aggregate<IfcRepresentation> Representations
		{
			get
			{
				EnsureLoaded();
				if (aggRepresentations == null) return null;
				return ObjectStore.Get<Aggregate<IfcRepresentation>>(aggRepresentations);
			}
			// ObjectStore is updated before the cached field, so if SetAggregateAttribute throws,
			// the getter keeps returning the old aggregate.
			set { ObjectStore.SetAggregateAttribute(this, "Representations", value); aggRepresentations = value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varRepresentations = (long?)null; 
			if (dataColumnCollection.Contains("Representations")) 
				varRepresentations = row.Field<long?>("Representations"); 
			if (varRepresentations != null) 
				aggRepresentations = ObjectStore.Get<Aggregate<IfcRepresentation>>((long)varRepresentations, false, null);
		}
	}
}
