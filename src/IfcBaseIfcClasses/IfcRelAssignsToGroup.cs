namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssignesToGroup assigns any number of product objects to a group as defined by the IfcGroup entity. The relationship can therefore be sued to establish a set of products without placing them into a distinct spatial context as no IfcProduct can be attached to this association.
	/// </summary>
	public class IfcRelAssignsToGroup : IfcRelAssigns
	{
		/// <summary>
		/// Wrapped id of the group, resolved only on read.
		/// </summary>
		private Unknown refRelatingGroup;

		/// <summary>
		/// Group to which the objects are assigned. As the relating entitity for this assignment the IfcGroup provides itse attributes and a naming of the assignment.
		/// </summary>
		public IfcGroup RelatingGroup
		{
			get
			{
				// Without loading first, an instance read from a row would report no group.
				EnsureLoaded();
				if (refRelatingGroup == null) return null;
				return ObjectStore.Get<IfcGroup>(refRelatingGroup);
			}
			set
			{
				// The store assigns the reference and returns its id, which the getter resolves
				// later.
				long intValue = ObjectStore.SetInstanceAttribute<IfcGroup>(this, "RelatingGroup", value);
				refRelatingGroup = new Unknown(intValue);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingGroup;
			intRelatingGroup = null;
			#pragma warning disable CS0162
			// A missing column or a null cell keeps the group reference null.
			if (cols.Contains("RelatingGroup")) intRelatingGroup = row.Field<long?>("RelatingGroup");
			#pragma warning restore CS0162
			if (intRelatingGroup != null) refRelatingGroup = new Unknown((long)intRelatingGroup);
		}
	}

}
