namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// IfcRelAssociatesConstraint defines associtation of constrains (e.g. performance requirements) towards a set of releated objects, beeing
	/// Products, either at occurrence level or type level, Processes, either at occurrence level or type level, Control items, Resources, either as resource or resource type.
	/// </summary>
	public class IfcRelAssociatesConstraint : IfcRelAssociates
	{
		/// <summary>
		/// Wrapped id of the constraint, resolved on each read.
		/// </summary>
		private Unknown refRelatingConstraint;

		/// <summary>
		/// Purpose of the constraint.
		/// </summary>
		public IfcLabel Intent
		{
			// Plain text attribute; a missing value casts to a null string and then to the label
			// type.
			get { return (IfcLabel)(string)Attributes["Intent"]; }
			set { SetAttribute<string>("Intent", value); }
		}

		/// <summary>
		/// Reference to the constraint being referred for a specific purpose (given in the Intent attribute).
		/// </summary>
		public IfcConstraint RelatingConstraint
		{
			get
			{
				EnsureLoaded();
				if (refRelatingConstraint == null) return null;
				return ObjectStore.Get<IfcConstraint>(refRelatingConstraint);
			}
			set
			{
				// The store returns the reference id, which is wrapped so the getter resolves it
				// again.
				long intValue = ObjectStore.SetInstanceAttribute<IfcConstraint>(this, "RelatingConstraint", value);
				refRelatingConstraint = new Unknown(intValue);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingConstraint;
			intRelatingConstraint = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the constraint unset.
			if (cols.Contains("RelatingConstraint")) intRelatingConstraint = row.Field<long?>("RelatingConstraint");
			#pragma warning restore CS0162
			if (intRelatingConstraint != null) refRelatingConstraint = new Unknown((long)intRelatingConstraint);
		}
	}

}
