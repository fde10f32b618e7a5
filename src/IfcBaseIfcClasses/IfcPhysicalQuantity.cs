/*
 * Abstract base for quantities. Name and Description are text entries in the Attributes
 * dictionary. Two read-only lists, HasExternalReferences and PartOfComplex, are handles set only
 * by LoadValues from a DataRow and resolved through ObjectStore.Get when read.
 * IfcPhysicalComplexQuantity and IfcPhysicalSimpleQuantity call this LoadValues before filling
 * their own handles.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public abstract partial class IfcPhysicalQuantity : Instance, IfcResourceObjectSelect, ISelectClass, IInstance
	{
		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
		
		private Aggregate<IfcPhysicalComplexQuantity> invAggPartOfComplex;
		
		public IfcLabel Name
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["Name"]))));
			}
			set
			{
				this.SetAttribute<System.String>("Name", value);
			}
		}
		
		public IfcText Description
		{
			get
			{
				// Description is cast to string and then converted to IfcText, so a non-string
				// value in the dictionary throws InvalidCastException.
				return ((IfcText)(((string)(this.Attributes["Description"]))));
			}
			set
			{
				this.SetAttribute<System.String>("Description", value);
			}
		}
		
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences
		{
			get
			{
				// Neither this list nor PartOfComplex has a setter. LoadValues is their only
				// writer, and a null handle yields null.
				this.EnsureLoaded();
				if ((this.invAggHasExternalReferences == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(this.invAggHasExternalReferences);
			}
		}
		
		public Aggregate<IfcPhysicalComplexQuantity> PartOfComplex
		{
			get
			{
				this.EnsureLoaded();
				if ((this.invAggPartOfComplex == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcPhysicalComplexQuantity>>(this.invAggPartOfComplex);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			System.Data.DataColumnCollection columns = row.Table.Columns;
			// Without the column, or with a DBNull id, each handle keeps its prior value.
			if (columns.Contains("HasExternalReferences"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("HasExternalReferences");
				if (refId.HasValue)
				{
					this.invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(refId.Value, false, null);
				}
			}
			if (columns.Contains("PartOfComplex"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("PartOfComplex");
				if (refId.HasValue)
				{
					this.invAggPartOfComplex = ObjectStore.Get<Aggregate<IfcPhysicalComplexQuantity>>(refId.Value, false, null);
				}
			}
		}
	}
}
