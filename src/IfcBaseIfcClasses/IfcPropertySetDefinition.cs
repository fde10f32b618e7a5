using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertySetDefinition
	/// </summary>
	public abstract class IfcPropertySetDefinition : IfcPropertyDefinition, IfcPropertySetDefinitionSelect
	{
		#region Inverse attribute collections

		private Aggregate<IfcTypeObject> invAggDefinesType;
		private Aggregate<IfcRelDefinesByTemplate> invAggIsDefinedBy;
		private Aggregate<IfcRelDefinesByProperties> invAggDefinesOccurrence;

		/// <summary>
		/// Reference(s) to the IfcTypeObject instance(s) that use this IfcPropertySetDefinition instance as a PropertySetDefinition.
		/// </summary>
		/// <remarks>
		/// The IfcTypeObject instance may either use that instance as a property set of a type product (in this case the properties are shared by all occurrences of that type), or as additional set of properties assigned to the type product (in this case the properties are shared by all occurrences of that type), but may be assigned to the occurrences by requesting the IfcTypeObject for its properties).
		/// </remarks>
		public Aggregate<IfcTypeObject> DefinesType
		{
			get
			{
				EnsureLoaded();
				// EnsureLoaded runs first, so the field reflects the database row before the null
				// test. Null means the row had no DefinesType column or held a null key there.
				if (this.invAggDefinesType == null) return null;
				// The field only carries the aggregate key. Each read resolves it again through
				// ObjectStore rather than handing out the cached field.
				return ObjectStore.Get<Aggregate<IfcTypeObject>>(this.invAggDefinesType);
			}
		}


		/// <summary>
		/// Reference(s) to the IfcRelDefinesByTemplate relationship instance(s) that use this IfcPropertySetDefinition instance for the creation of a property set instance from the attached IfcPropertySetTemplate instance.
		/// </summary>
		/// <remarks>
		/// The property set instances are contained in occurring objects, due to the IfcRelDefinesByProperties relationship.
		/// </remarks>
		public Aggregate<IfcRelDefinesByTemplate> IsDefinedBy
		{
			get
			{
				EnsureLoaded();
				// Null here means no relationship aggregate was recorded for this property set. An
				// empty collection is not substituted.
				if (this.invAggIsDefinedBy == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByTemplate>>(this.invAggIsDefinedBy);
			}
		}


		/// <summary>
		/// Reference(s) to the IfcRelDefinesByProperties relationship instance(s) that use this IfcPropertySetDefinition instance as a PropertyDefinition.
		/// </summary>
		/// <remarks>
		/// The IfcRelDefinesByProperties relationship instance thereby assigns a property set (as one out of many) to a IfcObject instance. Properties attached through that relationship instance may not repeat in the IfcPropertySetDefinition instances attached to that object.
		/// </remarks>
		public Aggregate<IfcRelDefinesByProperties> DefinesOccurrence
		{
			get
			{
				EnsureLoaded();
				// Null when the row lacked a DefinesOccurrence key. Callers must check for null
				// before enumerating.
				if (this.invAggDefinesOccurrence == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(this.invAggDefinesOccurrence);
			}
		}

		#endregion
		/// <summary>
		/// Loads simple (non aggregate) attributes from a newly loaded <see cref="DataRow"/>.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Call base class to load simple attributes.
			base.LoadValues(row);

			// Rows may come from tables that lack some inverse columns. Each column is checked for
			// existence before it is read, because reading a missing column would throw.
			DataColumnCollection columns = row.Table.Columns;

			// Update the inverse aggregation of IFCTYPEOBJECT::HASPROPERTYSETS from IFCPROPERTYSETDEFINITION.DEFINESTYPE 
			System.Nullable<long> invDefinesType = null;
			if (columns.Contains("DefinesType"))
				invDefinesType = row.Field<System.Nullable<long>>("DefinesType");
			// A present column with a database null leaves the field untouched. A value set
			// earlier therefore survives a reload with a null key.
			if (invDefinesType != null)
			{
				// Only the aggregate key is stored here. Its members are resolved later, when the
				// accessor is read.
				this.invAggDefinesType = ObjectStore.Get<Aggregate<IfcTypeObject>>(invDefinesType.Value);
			}
			// Update the inverse aggregation of IFCOBJECTDEFINITION::ISDEFINEDBY from IFCPROPERTYSETDEFINITION.ISDEFINEDBY 
			System.Nullable<long> invIsDefinedBy = null;
			if (columns.Contains("IsDefinedBy"))
				invIsDefinedBy = row.Field<System.Nullable<long>>("IsDefinedBy");
			if (invIsDefinedBy != null)
			{
				this.invAggIsDefinedBy = ObjectStore.Get<Aggregate<IfcRelDefinesByTemplate>>(invIsDefinedBy.Value);
			}
			// Update the inverse aggregation of IFCOBJECT::ISDEFINEDBY from IFCPROPERTYSETDEFINITION.DEFINESOCCURRENCE 
			System.Nullable<long> invDefinesOccurrence = null;
			if (columns.Contains("DefinesOccurrence"))
				invDefinesOccurrence = row.Field<System.Nullable<long>>("DefinesOccurrence");
			if (invDefinesOccurrence != null)
			{
				this.invAggDefinesOccurrence = ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(invDefinesOccurrence.Value);
			}
		}
	}
}
