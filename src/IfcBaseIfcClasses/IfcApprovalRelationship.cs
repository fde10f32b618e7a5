using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcApprovalRelationship : IfcResourceLevelRelationship {
		private IfcApproval refRelatingApproval;
		private Aggregate<IfcApproval> aggRelatedApprovals;
		/// <summary>
		/// Approval item asserting IfcApproval data into the data model (in some time context).
		/// </summary>
		public IfcApproval RelatingApproval {
			// Returns null when no approval was stored, rather than asking the store for id zero.
			get { EnsureLoaded(); return refRelatingApproval == null ? null : ObjectStore.Get<IfcApproval>(refRelatingApproval); }
			set { ObjectStore.SetInstanceAttribute<IfcApproval>(this, "RelatingApproval", value); refRelatingApproval = value; }
		}
		/// <summary>
		/// Other approval items, of which the usage is asserted (in the same time context) by another approval, either by using its identifier or one of its components.
		/// </summary>
		public Aggregate<IfcApproval> RelatedApprovals {
			get { EnsureLoaded(); return aggRelatedApprovals == null ? null : ObjectStore.Get<Aggregate<IfcApproval>>(aggRelatedApprovals); }
			set { ObjectStore.SetAggregateAttribute<IfcApproval>(this, "RelatedApprovals", value); aggRelatedApprovals = value; }
		}
		/// <summary>
		/// The base row is read first so inherited attributes are set before this class adds its
		/// own references.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refRelatingApprovalValue = null;
			if (cols.Contains("RelatingApproval")) refRelatingApprovalValue = row.Field<long?>("RelatingApproval");
			// Unlike select-typed references, the target type is fixed, so the typed instance is
			// fetched directly.
			if (refRelatingApprovalValue != null) refRelatingApproval = ObjectStore.Get<IfcApproval>((long)refRelatingApprovalValue);
			long? aggRelatedApprovalsValue = null;
			if (cols.Contains("RelatedApprovals")) aggRelatedApprovalsValue = row.Field<long?>("RelatedApprovals");
			// The aggregate is looked up by its own id, not by the ids of the approvals it
			// contains.
			if (aggRelatedApprovalsValue != null) aggRelatedApprovals = ObjectStore.Get<Aggregate<IfcApproval>>((long)aggRelatedApprovalsValue);
		}
	}

}
