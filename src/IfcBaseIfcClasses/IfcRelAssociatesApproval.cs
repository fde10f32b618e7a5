namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatesApproval defines associattions of the formal approval or acceptance towards a set of relating objects, beeing
	/// Products, either at occurrence level or type level, Processes, either at occurrence level or type level, Control items, Resources, either as resource or resource type,
	/// Everything else that shoud be assigned to, i.e. Actors, Documents.
	/// IfcRelAssociatesApproval objects is a rather special association relationship that is used to allow to attach approval information to more than one Element to which the same approval applies.
	/// </summary>
	public class IfcRelAssociatesApproval : IfcRelAssociates
	{
		/// <summary>
		/// Holds the resolved approval; null means no approval is set.
		/// </summary>
		private IfcApproval refRelatingApproval;

		/// <summary>
		/// Reference to the containing IfcApproval, holding the basic information on the formal approval.
		/// </summary>
		public IfcApproval RelatingApproval
		{
			get
			{
				// Loading must run first; the approval is filled only by LoadValues or the setter.
				EnsureLoaded();
				if(refRelatingApproval == null) return null;
				return ObjectStore.Get<IfcApproval>(refRelatingApproval);
			}
			set
			{
				// The given object is kept directly, and the id returned by the store is not used.
				ObjectStore.SetInstanceAttribute<IfcApproval>(this, "RelatingApproval", value);
				refRelatingApproval = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingApproval;
			intRelatingApproval = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the approval unset.
			if (cols.Contains("RelatingApproval")) intRelatingApproval = row.Field<long?>("RelatingApproval");
			#pragma warning restore CS0162
			// The approval is resolved from the store during loading, not lazily on read.
			if (intRelatingApproval != null) refRelatingApproval = ObjectStore.Get<IfcApproval>((long)intRelatingApproval);
		}
	}

}
