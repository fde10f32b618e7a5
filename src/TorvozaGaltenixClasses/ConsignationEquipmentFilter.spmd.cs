/*
 * Collects search criteria for consignation equipment in public fields and turns them into a SQL
 * condition with positional parameters. Callers set the fields and add statuses through
 * SetIncludeStatus, then call Build, which rebuilds cWhere and aParams. GetQuery and GetParams
 * only return what the last Build produced. The object is never read from or written to the
 * database, since Load and Save both return false.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class ConsignationEquipmentFilter : DBRecord
	{
		public string Supplier;
		public string Order;
		public string Agreement;
		public string TenderGroup;
		public string Room;
		public string Article;
		public string BarCode;
		public string SerialNo;
		public string AltID;
		public string BimID;
		public bool FollowUp;
		public string FollowUpBy;
		public __Date DeadlineFrom;
		public __Date DeadlineTo;
		/// <summary>
		/// Entries are {status, flag} pairs added by SetIncludeStatus.
		/// </summary>
		public __Array aIncludeStatus;
		public bool NotInConsignation;

		protected string cWhere;
		protected __Array aParams;

		public ConsignationEquipmentFilter(params __Usual[] a) : base(0, null)
		{
			this.Supplier = this.Supplier ?? "";
			this.Order = this.Order ?? "";
			this.Agreement = this.Agreement ?? "";
			this.TenderGroup = this.TenderGroup ?? "";
			this.Room = this.Room ?? "";
			this.Article = this.Article ?? "";
			this.BarCode = this.BarCode ?? "";
			this.SerialNo = this.SerialNo ?? "";
			this.AltID = this.AltID ?? "";
			this.BimID = this.BimID ?? "";
			this.FollowUpBy = this.FollowUpBy ?? "";
			this.aIncludeStatus = new __Array(new __Usual[0]);
			this.cWhere = "";
			this.aParams = new __Array(new __Usual[0]);
		}

		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}

		public override bool Save()
		{
			return false;
		}

		public virtual void Build(params __Usual[] a)
		{
			int i;
			string cStatusWhere = "";

			DbFilter oFilter = new DbFilter();

			if (!Empty(this.Order))
			{
				oFilter.Add(this.Order, __Usual._NIL, new __Array(new __Usual[] { "o.no", "o.name" }), false);
			}

			if (!Empty(this.Agreement))
			{
				oFilter.Add(this.Agreement, __Usual._NIL, new __Array(new __Usual[] { "a.no", "a.name" }), false);
			}

			if (!Empty(this.Supplier))
			{
				oFilter.Add(this.Supplier, __Usual._NIL, new __Array(new __Usual[] { "s.name" }), false);
			}

			if (!Empty(this.Room))
			{
				oFilter.Add(this.Room, __Usual._NIL, new __Array(new __Usual[] { "r.room_func_no", "r.name", "r.description", "r.arcitect_no", "r.user_room_no" }), false);
			}

			if (!Empty(this.Article))
			{
				oFilter.Add(this.Article, __Usual._NIL, new __Array(new __Usual[] { "art.article_func_no", "art.name" }), false);
			}

			if (!Empty(BimID))
			{
				oFilter.Add(BimID, __Usual._NIL, new __Array(new __Usual[] { "art.bim_id" }), false);
			}

			if (!Empty(BarCode))
			{
				oFilter.Add(BarCode, __Usual._NIL, new __Array(new __Usual[] { "barcode" }), true);
			}

			if (!Empty(SerialNo))
			{
				oFilter.Add(SerialNo, __Usual._NIL, new __Array(new __Usual[] { "serial_no" }), true);
			}

			if (!Empty(AltID))
			{
				oFilter.Add(AltID, __Usual._NIL, new __Array(new __Usual[] { "alt_id" }), false);
			}

			// Empty is true for false, so the follow-up condition is added only when FollowUp is
			// true.
			if (!Empty(FollowUp))
			{
				oFilter.Add(FollowUp, __Usual._NIL, new __Array(new __Usual[] { "ce.followup" }), false);
			}

			if (!Empty(FollowUpBy))
			{
				oFilter.Add(FollowUpBy, __Usual._NIL, new __Array(new __Usual[] { "ce.followup_by" }), false);
			}

			// Either date bound alone is enough; both bounds are passed together, the unset one as
			// an empty date.
			if (!Empty(DeadlineFrom) || !Empty(DeadlineTo))
			{
				oFilter.Add(DeadlineFrom, DeadlineTo, new __Array(new __Usual[] { "ce.followup_deadline" }), false);
			}

			aParams = oFilter.GetParams();
			// The string is reset along with aParams, so calling Build twice on one filter gives
			// the same conditions and parameters.
			cWhere = oFilter.GetWhereCondition();

			// add the status to where filter
			for (i = 1; i <= (int)ALen(aIncludeStatus); i++)
			{
				// Each included status adds one placeholder and appends its value to aParams after
				// the filter's own parameters, so values stay in the order their conditions appear
				// in cWhere.
				if ((bool)((__Array)aIncludeStatus[i - 1])[1])
				{
					if (i > 1)
					{
						cStatusWhere += " OR ";
					}

					cStatusWhere += "ce.status = ? ";
					AAdd(aParams, ((__Array)aIncludeStatus[i - 1])[0]);
				}
			}

			// Example: with filter condition X, statuses A and B included and NotInConsignation
			// set, cWhere becomes X AND (ce.status = ? OR ce.status = ? OR ce.id IS NULL ) and
			// aParams ends with A, B; the IS NULL case matches rows with no consignation_equipment
			// row joined.
			if (!Empty(cStatusWhere) || this.NotInConsignation)
			{
				if (this.NotInConsignation)
				{
					cStatusWhere = cStatusWhere + (Empty(cStatusWhere) ? "" : "OR") + " ce.id IS NULL ";
				}
				if (!Empty(cWhere))
				{
					cWhere = cWhere + " AND (" + cStatusWhere + ")";
				}
				else
				{
					cWhere += cStatusWhere;
				}
			}
		}

		/// <summary>
		/// Only meaningful after Build; before it, this is the empty array set in the constructor.
		/// </summary>
		public virtual __Array GetParams(params __Usual[] a)
		{
			return aParams;
		}

		public virtual string GetQuery(params __Usual[] a)
		{
			return cWhere;
		}

		public virtual void SetIncludeStatus(params __Usual[] a)
		{
			int nCount = a != null ? a.Length : 0;
			__Usual uParam = nCount >= 1 ? a[0] : __Usual._NIL;
			__Usual uVal = nCount >= 2 ? a[1] : __Usual._NIL;

			// A status is recorded only when its value is true; false leaves aIncludeStatus
			// unchanged.
			if ((bool)uVal)
			{
				AAdd(aIncludeStatus, new __Array(new __Usual[] { uParam, uVal }));
			}
		}
	}
}
