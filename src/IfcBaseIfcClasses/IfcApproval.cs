/*
 * Maps an approval record between a stored data row and typed properties. Text attributes live in
 * the shared Attributes store and are written through SetAttribute. References to actors and to
 * relationship aggregates are cached in private fields that LoadValues fills from the row. Each
 * reference getter calls EnsureLoaded and then turns the cached field into an object through
 * ObjectStore. Setters call ObjectStore first and update the cached field afterwards, and the five
 * relationship aggregates have getters only.
 */
using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcApproval : Instance, IfcResourceObjectSelect, ISelectClass, IInstance {
		/// <summary>
		/// Holds the requesting actor as IInstance: after LoadValues it is an Unknown carrying only
		/// the row id, and after the setter it is the object passed in.
		/// </summary>
		private IInstance refRequestingApproval;
		private IInstance refGivingApproval;
		/// <summary>
		/// These aggregates are assigned only in LoadValues and have no setters, so nothing in this
		/// class changes them after loading.
		/// </summary>
		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
		private Aggregate<IfcRelAssociatesApproval> invAggApprovedObjects;
		private Aggregate<IfcResourceApprovalRelationship> invAggApprovedResources;
		private Aggregate<IfcApprovalRelationship> invAggIsRelatedWith;
		private Aggregate<IfcApprovalRelationship> invAggRelates;
		public IfcIdentifier Identifier {
			// The stored value is cast to string before the IfcIdentifier conversion, so a
			// non-string value in Attributes throws InvalidCastException; the other text
			// attributes below follow the same pattern.
			get { return (IfcIdentifier)(string)Attributes["Identifier"]; }
			set { SetAttribute("Identifier", (string)value); }
		}
		public IfcLabel Name {
			get { return (IfcLabel)(string)Attributes["Name"]; }
			set { SetAttribute("Name", (string)value); }
		}
		public IfcText Description {
			get { return (IfcText)(string)Attributes["Description"]; }
			set { SetAttribute("Description", (string)value); }
		}
		public IfcDateTime TimeOfApproval {
			get { return (IfcDateTime)(string)Attributes["TimeOfApproval"]; }
			set { SetAttribute("TimeOfApproval", (string)value); }
		}
		public IfcLabel Status {
			get { return (IfcLabel)(string)Attributes["Status"]; }
			set { SetAttribute("Status", (string)value); }
		}
		public IfcLabel Level {
			get { return (IfcLabel)(string)Attributes["Level"]; }
			set { SetAttribute("Level", (string)value); }
		}
		public IfcText Qualifier {
			get { return (IfcText)(string)Attributes["Qualifier"]; }
			set { SetAttribute("Qualifier", (string)value); }
		}
		public IfcActorSelect RequestingApproval {
			// Returns null without consulting ObjectStore when no id was loaded or set. Otherwise
			// the resolved object is cast to IfcActorSelect, which throws if that object does not
			// implement it.
			get { EnsureLoaded(); return refRequestingApproval == null ? null : (IfcActorSelect)ObjectStore.Get(refRequestingApproval); }
			// The (Instance) cast runs before ObjectStore is called, so an IfcActorSelect that is
			// not an Instance throws and leaves the field unchanged.
			set { ObjectStore.SetInstanceAttribute(this, "RequestingApproval", (Instance)value); refRequestingApproval = value; }
		}
		public IfcActorSelect GivingApproval {
			get { EnsureLoaded(); return refGivingApproval == null ? null : (IfcActorSelect)ObjectStore.Get(refGivingApproval); }
			set { ObjectStore.SetInstanceAttribute(this, "GivingApproval", (Instance)value); refGivingApproval = value; }
		}
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences {
			get { EnsureLoaded(); return invAggHasExternalReferences == null ? null : ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReferences); }
		}
		public Aggregate<IfcRelAssociatesApproval> ApprovedObjects {
			get { EnsureLoaded(); return invAggApprovedObjects == null ? null : ObjectStore.Get<Aggregate<IfcRelAssociatesApproval>>(invAggApprovedObjects); }
		}
		public Aggregate<IfcResourceApprovalRelationship> ApprovedResources {
			get { EnsureLoaded(); return invAggApprovedResources == null ? null : ObjectStore.Get<Aggregate<IfcResourceApprovalRelationship>>(invAggApprovedResources); }
		}
		public Aggregate<IfcApprovalRelationship> IsRelatedWith {
			get { EnsureLoaded(); return invAggIsRelatedWith == null ? null : ObjectStore.Get<Aggregate<IfcApprovalRelationship>>(invAggIsRelatedWith); }
		}
		public Aggregate<IfcApprovalRelationship> Relates {
			get { EnsureLoaded(); return invAggRelates == null ? null : ObjectStore.Get<Aggregate<IfcApprovalRelationship>>(invAggRelates); }
		}
		/// <summary>
		/// Each column is optional: a missing column or a DBNull value (row.Field&lt;long?&gt;
		/// yields null) leaves its field as it was. For example, RequestingApproval = 42 gives
		/// refRequestingApproval = new Unknown(42), which the RequestingApproval getter later
		/// resolves through ObjectStore.Get.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row) {
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refRequestingApprovalValue = null;
			if (cols.Contains("RequestingApproval")) refRequestingApprovalValue = row.Field<long?>("RequestingApproval");
			if (refRequestingApprovalValue != null) refRequestingApproval = new Unknown((long)refRequestingApprovalValue);
			long? refGivingApprovalValue = null;
			if (cols.Contains("GivingApproval")) refGivingApprovalValue = row.Field<long?>("GivingApproval");
			if (refGivingApprovalValue != null) refGivingApproval = new Unknown((long)refGivingApprovalValue);
			long? invAggHasExternalReferencesValue = null;
			if (cols.Contains("HasExternalReferences")) invAggHasExternalReferencesValue = row.Field<long?>("HasExternalReferences");
			// Unlike the actor references, aggregates are fetched through ObjectStore.Get at load
			// time, and their getters pass that result to ObjectStore.Get again.
			if (invAggHasExternalReferencesValue != null) invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>((long)invAggHasExternalReferencesValue);
			long? invAggApprovedObjectsValue = null;
			if (cols.Contains("ApprovedObjects")) invAggApprovedObjectsValue = row.Field<long?>("ApprovedObjects");
			if (invAggApprovedObjectsValue != null) invAggApprovedObjects = ObjectStore.Get<Aggregate<IfcRelAssociatesApproval>>((long)invAggApprovedObjectsValue);
			long? invAggApprovedResourcesValue = null;
			if (cols.Contains("ApprovedResources")) invAggApprovedResourcesValue = row.Field<long?>("ApprovedResources");
			if (invAggApprovedResourcesValue != null) invAggApprovedResources = ObjectStore.Get<Aggregate<IfcResourceApprovalRelationship>>((long)invAggApprovedResourcesValue);
			long? invAggIsRelatedWithValue = null;
			if (cols.Contains("IsRelatedWith")) invAggIsRelatedWithValue = row.Field<long?>("IsRelatedWith");
			if (invAggIsRelatedWithValue != null) invAggIsRelatedWith = ObjectStore.Get<Aggregate<IfcApprovalRelationship>>((long)invAggIsRelatedWithValue);
			long? invAggRelatesValue = null;
			if (cols.Contains("Relates")) invAggRelatesValue = row.Field<long?>("Relates");
			if (invAggRelatesValue != null) invAggRelates = ObjectStore.Get<Aggregate<IfcApprovalRelationship>>((long)invAggRelatesValue);
		}
	}

}
