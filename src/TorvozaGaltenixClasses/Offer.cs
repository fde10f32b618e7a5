/*
 * Represents one supplier's offer in a tender as a tree item whose parent is the tender. The offer
 * is identified by the tender id in nParentID together with nSupplierId. Most getters call
 * MakeValid before they read loaded fields. Load reads the offer row, and the setters raise
 * lHasChanged so that Save can choose INSERT, DELETE or UPDATE. Several properties run their own
 * SQL queries on every read (offered articles, articles not yet offered, the total sum, files),
 * and the supplier and tender contact are loaded lazily and cached.
 */
using System;
using System.Linq;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	public partial class Offer : LevelItem
	{
		protected Supplier oSupplier;
		protected int nSupplierId;
		protected int nTenderContactID;
		protected int nNo;
		protected System.DateTime oReceived;
		protected System.String cEvaluation;
		protected System.String cOfferApprovedComment;
		protected System.String cSupplierApprovedComment;
		protected System.String cOpeningComment;
		protected System.Boolean lOfferApproved;
		protected System.Boolean lSupplierApproved;
		protected SupplierContact oTenderContact;
		protected __Float nSum;

		/// <summary>
		/// The offer of a supplier for a tender; lNew marks one not stored yet.
		/// </summary>
		public Offer(__Usual nSupplierId, __Usual nTenderId, __Usual cName, __Usual oProject, bool lNew)
			: base(0, Library_XSharp.Functions.FromDBToString(cName), (Project)__Usual.ToObject(oProject))
		{
			this.nSupplierId = Library_XSharp.Functions.FromDBToInt(nSupplierId);
			// The tender id is kept as the parent id. Tender, StrId and Save all rely on this.
			this.nParentID = Library_XSharp.Functions.FromDBToInt(nTenderId);
			this.lNew = lNew;
			cEvaluation = "";
			cOfferApprovedComment = "";
			cSupplierApprovedComment = "";
			cOpeningComment = "";
		}

		/// <summary>
		/// Packed-argument form. The fifth element is optional, and the new flag defaults to false
		/// when only four are given.
		/// </summary>
		public Offer(__Usual[] args)
			: this(args[0], args[1], args[2], args[3], args.Length > 4 && (bool)args[4])
		{
		}

		public virtual bool Approved
		{
			get
			{
				MakeValid();
				// An offer counts as approved only when both the offer and the supplier approvals
				// are set.
				return lOfferApproved && lSupplierApproved;
			}
		}

		public override System.String ChildType
		{
			get
			{
				return Languages.Language.GetLang("LANG_AGREEMENT");
			}
		}

		public override __Array ContextMenuAIDs
		{
			get
			{
				return new __Array(new __Usual[] {
					new __Array(new __Usual[] { 1159, __Usual._NIL, true }),
					new __Array(new __Usual[] { 1142, Languages.Language.GetLang("LANG_LOG"), true }),
					new __Array(new __Usual[] { 1140, __Usual._NIL, true }) });
			}
		}

		public virtual string Evaluation
		{
			get
			{
				MakeValid();
				return cEvaluation;
			}
			set
			{
				if (!Library_XSharp.Functions.StrEquals(value, cEvaluation))
				{
					cEvaluation = value;
					lHasChanged = true;
				}
			}
		}

		public override LevelItemFactory Factory
		{
			get
			{
				return new OfferLevelItemFactory();
			}
		}

		public override System.String Label
		{
			get
			{
				// The offer number is padded to two characters when it is set. For example, No 3
				// and name "X" give " 3 - X". Without a number, the name alone is shown.
				if (nNo > 0)
				{
					return XSharp.RT.Functions.PadL(nNo, 2, " ") + " - " + cName;
				}
				return cName;
			}
		}

		public virtual int No
		{
			get
			{
				return nNo;
			}
			set
			{
				if (value != nNo)
				{
					nNo = value;
					lHasChanged = true;
				}
			}
		}

		public override __Array Occurrences
		{
			get
			{
				global::SQLQuery oQuery;
				OfferedArticle oOA;
				TenderArticle oTA;
				System.String cQuery = "";
				__Array aOccurrences = new __Array(new __Usual[0]);
				// Lists this supplier's top-level offered articles (part_of IS NULL) for the
				// tender, together with tender-article data, calculated prices and counts of
				// agreement and order occurrences. The counts are the reason for the long GROUP BY
				// below.
				cQuery = "SELECT a.article_func_no, a.bim_id,  ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion " +
"," +
" oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name, " +
" offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, present_value(oa.offered_article_id) AS present_value " +
" ,count(aocc.occurrence_id) as aocc_count, count(oocc.occurrence_id) AS oocc_count " +
" FROM offered_article oa LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) LEFT JOIN tender_article ta USING (tender_id, article_id) LEFT JOIN article a USING (article_id) " +
" LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) " +
"LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
" LEFT JOIN agreement_occurrence aocc ON (aocc.offered_article_id = oa.offered_article_id) " +
" LEFT JOIN order_occurrence oocc ON (oocc.occurrence_id = aocc.occurrence_id) " +
" WHERE oa.supplier_id = ? AND oa.tender_id = ? AND oa.part_of IS NULL ";

				__Array aPar = new __Array(new __Usual[] { nSupplierId, this.Tender.ID });
				// A subgroup filter adds one more placeholder and its parameter. The parameter is
				// appended after the supplier and tender ids, matching the order of the question
				// marks.
				if (!XSharp.RT.Functions.Empty(this.Tender.SubGroupFilter))
				{
					cQuery += " AND a.article_id IN (SELECT article_id FROM article WHERE tender_id=?) ";
					XSharp.RT.Functions.AAdd(aPar, this.Tender.SubGroupFilter.ID);
				}
				oQuery = new global::SQLQuery(cQuery + " GROUP BY a.article_func_no, a.bim_id, m.name, " +

" ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion " +
", oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name " +
"ORDER BY COALESCE(a_part_of.article_func_no||COALESCE(a.article_func_no, oa.article_no, ''),a.article_func_no||oa.alternative_no, a.article_func_no)", aPar, false);
				// On a failed query, an empty array is returned instead of null.
				if (!oQuery.Success)
				{
					oQuery.Close();
					return aOccurrences;
				}
				while (!oQuery.EOF)
				{
					oTA = null;
					// A TenderArticle is built only when the row has an article_id. Otherwise the
					// offered article gets a null tender article.
					if (!XSharp.RT.Functions.Empty(oQuery.FieldGetByName("article_id")))
					{
						oTA = new TenderArticle(oProject, oQuery, this.Tender, false);
						oTA.LoadPartly(oQuery);
					}
					oOA = new OfferedArticle(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id")), oProject, this, oTA);
					oOA.Load(oQuery);
					// Order occurrences take precedence: a row with both counts gets status index
					// 5. Rows without either count keep the status that Load set.
					if (oQuery.FieldGetByName("oocc_count") > 0)
					{
						oOA.StatusIndex = 5;
					}
					else if (oQuery.FieldGetByName("aocc_count") > 0)
					{
						oOA.StatusIndex = 4;
					}
					XSharp.RT.Functions.AAdd(aOccurrences, oOA);
					oQuery.Skip(1);
				}
				oQuery.Close();
				return aOccurrences;
			}
		}

		public virtual __Array OccurrencesToOffer
		{
			get
			{
				global::SQLQuery oQuery;
				TenderArticle oTA;
				__Array aOccurences = new __Array(new __Usual[0]);
				// Selects the tender's articles for which this supplier has no offered_article row
				// yet. The tender id is passed twice because it appears in two placeholders.
				System.String cQuery = "SELECT a.article_id, a.article_func_no, a.bim_id, a.budget_group, a.responsibility, ta.price AS ta_price, " +
"ta.name as ta_name, ta.lifetime, ta.lifetime_comment, ta.note, " +
"ta.progress_comment, ta.conclusion, ta.tender_id" +
" FROM article a JOIN tender_article ta USING (article_id) " +
"WHERE ta.tender_id = ? AND NOT EXISTS (SELECT * FROM offered_article oa WHERE oa.supplier_id = ? AND oa.tender_id = ? AND oa.article_id = ta.article_id) ORDER BY a.article_func_no";
				oQuery = new global::SQLQuery(cQuery, new __Array(new __Usual[] { this.Tender.ID, nSupplierId, this.Tender.ID }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return aOccurences;
				}
				while (!oQuery.EOF)
				{
					oTA = new TenderArticle(oProject, oQuery, this.Tender, false);
					oTA.LoadPartly(oQuery);
					XSharp.RT.Functions.AAdd(aOccurences, oTA);
					oQuery.Skip(1);
				}
				oQuery.Close();
				return aOccurences;
			}
		}

		public virtual bool OfferApproved
		{
			get
			{
				MakeValid();
				return lOfferApproved;
			}
			set
			{
				if (value != lOfferApproved)
				{
					lHasChanged = true;
					lOfferApproved = value;
				}
			}
		}

		public virtual string OfferApprovedComment
		{
			get
			{
				MakeValid();
				return cOfferApprovedComment;
			}
			set
			{
				if (!Library_XSharp.Functions.StrEquals(value, cOfferApprovedComment))
				{
					cOfferApprovedComment = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string OpeningComment
		{
			get
			{
				MakeValid();
				return cOpeningComment;
			}
			set
			{
				if (!Library_XSharp.Functions.StrEquals(value, cOpeningComment))
				{
					cOpeningComment = value;
					lHasChanged = true;
				}
			}
		}

		public virtual __Float OpeningSum
		{
			get
			{
				return nSum;
			}
			set
			{
				if (value != nSum)
				{
					nSum = value;
					lHasChanged = true;
				}
			}
		}

		public override System.String ParentStrId
		{
			get
			{
				// For example, tender 12 gives "Tender12".
				return "Tender" + XSharp.RT.Functions.AsString(nParentID);
			}
		}

		public virtual string ReceivedISODateTimeText
		{
			get
			{
				MakeValid();
				return Library_XSharp.Functions.DateTimeToISOString(oReceived);
			}
			set
			{
				// The ISO text is parsed first, and the result is compared as a DateTime. A
				// differently formatted string for the same moment does not mark a change.
				System.DateTime dReceived = Library_XSharp.Functions.ISOStringToDateTime(value);
				if (oReceived != dReceived)
				{
					oReceived = dReceived;
					lHasChanged = true;
				}
			}
		}

		public override System.String StrId
		{
			get
			{
				// The key combines tender and supplier. For example, tender 12 and supplier 7 give
				// "Offer12Supplier7".
				return "Offer" + XSharp.RT.Functions.AsString(nParentID) + "Supplier" + XSharp.RT.Functions.AsString(nSupplierId);
			}
		}

		public virtual Supplier Supplier
		{
			get
			{
				// The supplier is loaded from the database on first access. The setter lets a
				// caller supply an already filled supplier, so that load is skipped.
				if (XSharp.RT.Functions.Empty(oSupplier))
				{
					oSupplier = new Supplier(oProject, nSupplierId);
					oSupplier.LoadFromDB();
				}
				return oSupplier;
			}
			set
			{
				oSupplier = value;
			}
		}

		public virtual bool SupplierApproved
		{
			get
			{
				MakeValid();
				return lSupplierApproved;
			}
			set
			{
				if (value != lSupplierApproved)
				{
					lHasChanged = true;
					lSupplierApproved = value;
				}
			}
		}

		public virtual string SupplierApprovedComment
		{
			get
			{
				MakeValid();
				return cSupplierApprovedComment;
			}
			set
			{
				if (!Library_XSharp.Functions.StrEquals(value, cSupplierApprovedComment))
				{
					cSupplierApprovedComment = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int SupplierID
		{
			get
			{
				return nSupplierId;
			}
		}

		public virtual Tender Tender
		{
			get
			{
				return (Tender)oParent;
			}
		}

		public virtual SupplierContact TenderContact
		{
			get
			{
				global::SQLQuery oQuery;
				// A cached contact is returned as is. An id of 0 means no contact, and null is
				// returned without a query.
				if (!XSharp.RT.Functions.Empty(oTenderContact) || nTenderContactID == 0)
				{
					return oTenderContact;
				}
				oQuery = new global::SQLQuery("SELECT * FROM supplier_contact WHERE id=?", new __Array(new __Usual[] { nTenderContactID }), false);
				if (oQuery.Success)
				{
					// On a failed query the cache stays empty, so the next read queries again.
					oTenderContact = new SupplierContact((int)oQuery.FieldGetByName("id"), oProject);
					oTenderContact.Load(oQuery);
					oQuery.Close();
				}
				return oTenderContact;
			}
			set
			{
				// The setter keeps only the id and clears the cached object. The next read loads
				// the contact fresh by id.
				if (value != oTenderContact)
				{
					lHasChanged = true;
					if (XSharp.RT.Functions.Empty(value))
					{
						nTenderContactID = 0;
					}
					else
					{
						nTenderContactID = value.ID;
					}
					oTenderContact = null;
				}
			}
		}

		public virtual int TenderID
		{
			get
			{
				return nParentID;
			}
		}

		public virtual __Float TotalSum
		{
			get
			{
				// Only the first sum is returned: base quantity times price for articles that are
				// not alternatives. The second sum, which includes option quantities, is not read.
				// If the query fails, the result is the default zero.
				global::SQLQuery oQuery = new global::SQLQuery("SELECT sum(toc.quantity*oa.price), sum((toc.quantity+toc.quantity_option)*oa.price) " +
"FROM offered_article oa, purchase_occurrence poc, tender_occurrence toc " +
"WHERE poc.occurrence_id=toc.occurrence_id AND oa.article_id=poc.article_id AND oa.tender_id = poc.article_tender_id AND oa.supplier_id=? AND oa.tender_id=? AND alternative_to IS NULL", new __Array(new __Usual[] { nSupplierId, nParentID }), false);
				__Float nSum = default;
				if (oQuery.Success)
				{
					nSum = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGet(1));
				}
				oQuery.Close();
				return nSum;
			}
		}

		public override System.Int32 TreeImageIndex
		{
			get
			{
				return 5;
			}
		}

		public override System.String TypeText
		{
			get
			{
				return Languages.Language.GetLang("LANG_OFFER");
			}
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public override __Array GetFiles(params __Usual[] args)
		{
			FileServiceManager oAPIM = oProject.FileServiceManager;
			__Array aFiles = new __Array(new __Usual[0]);
			global::SQLQuery oQuery;
			// Files are linked to the offer by tender and supplier through offer_file_map. Each
			// file gets the project's file service manager.
			oQuery = new global::SQLQuery("SELECT * FROM offer_file JOIN offer_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) " +
				"WHERE tender_id = ? AND supplier_id=? ORDER BY document_name", new __Array(new __Usual[] { TenderID, SupplierID }), false);
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					OfferFile oOFile;
					oOFile = new OfferFile(oQuery.FieldGetByName("fileid"), this, oProject);
					oOFile.Load(oQuery);
					oOFile.FileServiceManager = oAPIM;
					XSharp.RT.Functions.AAdd(aFiles, oOFile);
					oQuery.Skip(1);
				}
			}
			oQuery.Close();
			return aFiles;
		}

		public override bool Load(global::SQLQuery oQuery)
		{
			// The query passed in is replaced. The offer row is always read by tender and supplier
			// id, and false is returned when that row does not exist.
			oQuery = new global::SQLQuery("SELECT * FROM offer WHERE tender_id=? AND supplier_id=?", new __Array(new __Usual[] { nParentID, nSupplierId }), false);
			if (!oQuery.Success || oQuery.EOF)
			{
				oQuery.Close();
				return false;
			}
			lOfferApproved = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("offer_approved"));
			cOfferApprovedComment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("offer_approved_comment"));
			lSupplierApproved = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("supplier_approved"));
			cSupplierApprovedComment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("supplier_approved_comment"));
			cCreated = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("created"));
			cCreatedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("created_by"));
			cChanged = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("last_changed"));
			cChangedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("last_changed_by"));
			oReceived = oQuery.FieldGetDateTimeByName("recived");
			cEvaluation = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("evaluation"));
			nTenderContactID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("supplier_contact_id"));
			nSum = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("opening_sum"));
			cOpeningComment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("opening_comment"));
			nNo = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("no"));
			// Clearing lIsEmpty marks the fields as loaded.
			lIsEmpty = false;
			oQuery.Close();
			return true;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager oAPIM = oProject.FileServiceManager;
			OfferFile oOFile;
			// Id 0 gives an unsaved file attached to this offer.
			oOFile = new OfferFile(0, this, oProject);
			oOFile.FileServiceManager = oAPIM;
			return oOFile;
		}

		public override bool Save()
		{
			global::SQLQuery oQuery;
			// Without a tender parent and a supplier id there is no key, so nothing is saved.
			if (XSharp.RT.Functions.Empty(oParent) || XSharp.RT.Functions.Empty(nSupplierId))
			{
				return false;
			}
			if (lNew)
			{
				// A new offer stores only its keys, the current time as received, and the next
				// number from next_offer_no for the tender. Other fields need a later Save, which
				// runs the UPDATE because lHasChanged is not cleared here.
				oQuery = new global::SQLQuery("INSERT INTO offer (supplier_id, tender_id, recived, no) " +
					"VALUES (?,?,now(), (SELECT next_offer_no(?)))", new __Array(new __Usual[] { nSupplierId, oParent.ID, oParent.ID }));
				if (oQuery.Success)
				{
					lNew = false;
					oQuery.Close();
					return true;
				}
				oQuery.Close();
				return false;
			}
			if (IsDeleted)
			{
				oQuery = new global::SQLQuery("DELETE FROM offer WHERE supplier_id=? AND tender_id=?", new __Array(new __Usual[] { nSupplierId, oParent.ID }), false);
				if (oQuery.Success)
				{
					oQuery.Close();
					return true;
				}
				oQuery.Close();
				return false;
			}
			if (lHasChanged)
			{
				// The third array holds one flag per parameter. The flag is set for the ten SET
				// values and cleared for the two WHERE keys.
				oQuery = new global::SQLQuery("UPDATE offer SET recived=?, offer_approved=?, offer_approved_comment=?, " +
									"supplier_approved=?, supplier_approved_comment=?, evaluation=?, supplier_contact_id=?, " +
									"last_changed=now(), last_changed_by=_current_user(), opening_sum=?, opening_comment=?, no=? " +
									"WHERE tender_id=? AND supplier_id=?",
									new __Array(new __Usual[] { oReceived, lOfferApproved, cOfferApprovedComment, lSupplierApproved, cSupplierApprovedComment, cEvaluation, nTenderContactID,
									nSum, cOpeningComment, nNo, nParentID, nSupplierId }),
									new __Array(new __Usual[] { true, true, true, true, true, true, true, true, true, true, false, false }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				lHasChanged = false;
				return true;
			}
			// False is returned when the offer is neither new, deleted nor changed.
			return false;
		}
	}

}
