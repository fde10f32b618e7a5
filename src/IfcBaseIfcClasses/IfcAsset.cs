/*
 * Maps an asset's attributes between a stored row and typed properties. Identification and
 * IncorporationDate are text values in the shared Attributes store. Cost values, the responsible
 * person, the owner and the user are cached references that getters resolve through ObjectStore
 * after EnsureLoaded. LoadValues runs the inherited loading first and then fills each reference
 * only when its column exists and is non-null.
 */
using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAsset : IfcGroup {
		/// <summary>
		/// Cost and person references are resolved to typed objects while loading, whereas refOwner
		/// and refUser hold only an Unknown with the row id until they are read.
		/// </summary>
		private IfcCostValue refOriginalValue;
		private IfcCostValue refCurrentValue;
		private IfcCostValue refTotalReplacementCost;
		private IInstance refOwner;
		private IInstance refUser;
		private IfcPerson refResponsiblePerson;
		private IfcCostValue refDepreciatedValue;
		/// <summary>
		/// Identification (or tag number or key) that is assigned to the IfcAsset (item of capital equipment) for the purpose of identifying, and sometimes locating it. An asset may be identified by its serial number, or another kind of implementation specific identifier. Use of IdentificationXXX attributes has to be agreed for a specific project or company in order to deliver reliable asset management data.
		/// </summary>
		public IfcIdentifier Identification {
			// A stored value that is not a string makes the cast throw InvalidCastException.
			get { return (IfcIdentifier)(string)Attributes["Identification"]; }
			set { SetAttribute("Identification", (string)value); }
		}
		/// <summary>
		/// The date this asset was received for and support relevant contract matters.
		/// </summary>
		public IfcDate IncorporationDate {
			get { return (IfcDate)(string)Attributes["IncorporationDate"]; }
			set { SetAttribute("IncorporationDate", (string)value); }
		}
		public IfcCostValue OriginalValue {
			get { EnsureLoaded(); return refOriginalValue == null ? null : ObjectStore.Get<IfcCostValue>(refOriginalValue); }
			// The field keeps the object passed in, not an id.
			set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "OriginalValue", value); refOriginalValue = value; }
		}
		public IfcCostValue CurrentValue {
			get { EnsureLoaded(); return refCurrentValue == null ? null : ObjectStore.Get<IfcCostValue>(refCurrentValue); }
			set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "CurrentValue", value); refCurrentValue = value; }
		}
		public IfcCostValue TotalReplacementCost {
			get { EnsureLoaded(); return refTotalReplacementCost == null ? null : ObjectStore.Get<IfcCostValue>(refTotalReplacementCost); }
			set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "TotalReplacementCost", value); refTotalReplacementCost = value; }
		}
		public IfcActorSelect Owner {
			// Owner and User resolve through the untyped ObjectStore.Get and cast to
			// IfcActorSelect; when no id was loaded or assigned, the getter returns null.
			get { EnsureLoaded(); return refOwner == null ? null : (IfcActorSelect)ObjectStore.Get(refOwner); }
			// The (Instance) cast runs before ObjectStore is called, so a non-Instance actor
			// throws and leaves refOwner unchanged.
			set { ObjectStore.SetInstanceAttribute(this, "Owner", (Instance)value); refOwner = value; }
		}
		public IfcActorSelect User {
			get { EnsureLoaded(); return refUser == null ? null : (IfcActorSelect)ObjectStore.Get(refUser); }
			set { ObjectStore.SetInstanceAttribute(this, "User", (Instance)value); refUser = value; }
		}
		public IfcPerson ResponsiblePerson {
			get { EnsureLoaded(); return refResponsiblePerson == null ? null : ObjectStore.Get<IfcPerson>(refResponsiblePerson); }
			set { ObjectStore.SetInstanceAttribute<IfcPerson>(this, "ResponsiblePerson", value); refResponsiblePerson = value; }
		}
		public IfcCostValue DepreciatedValue {
			get { EnsureLoaded(); return refDepreciatedValue == null ? null : ObjectStore.Get<IfcCostValue>(refDepreciatedValue); }
			set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "DepreciatedValue", value); refDepreciatedValue = value; }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			// Inherited IfcGroup columns load before this class's own. A missing or DBNull column
			// below leaves its field as it was.
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refOriginalValueValue = null;
			if (cols.Contains("OriginalValue")) refOriginalValueValue = row.Field<long?>("OriginalValue");
			// For example, OriginalValue = 15 fetches ObjectStore.Get<IfcCostValue>(15) now, and
			// the getter later fetches again using that object.
			if (refOriginalValueValue != null) refOriginalValue = ObjectStore.Get<IfcCostValue>((long)refOriginalValueValue);
			long? refCurrentValueValue = null;
			if (cols.Contains("CurrentValue")) refCurrentValueValue = row.Field<long?>("CurrentValue");
			if (refCurrentValueValue != null) refCurrentValue = ObjectStore.Get<IfcCostValue>((long)refCurrentValueValue);
			long? refTotalReplacementCostValue = null;
			if (cols.Contains("TotalReplacementCost")) refTotalReplacementCostValue = row.Field<long?>("TotalReplacementCost");
			if (refTotalReplacementCostValue != null) refTotalReplacementCost = ObjectStore.Get<IfcCostValue>((long)refTotalReplacementCostValue);
			long? refOwnerValue = null;
			if (cols.Contains("Owner")) refOwnerValue = row.Field<long?>("Owner");
			// For example, Owner = 7 stores new Unknown(7), and the Owner getter later turns it
			// into the stored object through ObjectStore.Get.
			if (refOwnerValue != null) refOwner = new Unknown((long)refOwnerValue);
			long? refUserValue = null;
			if (cols.Contains("User")) refUserValue = row.Field<long?>("User");
			if (refUserValue != null) refUser = new Unknown((long)refUserValue);
			long? refResponsiblePersonValue = null;
			if (cols.Contains("ResponsiblePerson")) refResponsiblePersonValue = row.Field<long?>("ResponsiblePerson");
			if (refResponsiblePersonValue != null) refResponsiblePerson = ObjectStore.Get<IfcPerson>((long)refResponsiblePersonValue);
			long? refDepreciatedValueValue = null;
			if (cols.Contains("DepreciatedValue")) refDepreciatedValueValue = row.Field<long?>("DepreciatedValue");
			if (refDepreciatedValueValue != null) refDepreciatedValue = ObjectStore.Get<IfcCostValue>((long)refDepreciatedValueValue);
		}
	}

}
