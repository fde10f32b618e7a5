/*
 * Models one order under an agreement and tender, keeping its header fields in memory and reading
 * or writing them through parameterised SQL queries. Load fills the fields from the tender_order
 * row, and Save inserts, deletes or updates that row depending on the inherited lNew, lDeleted and
 * lHasChanged flags. The property setters raise lHasChanged only when a value really differs, so
 * Save writes nothing if nothing was edited. Per-type status pairs sit in aStatus: GetStatus fills
 * it on first use, SetStatus edits it, and Save writes it back. Other properties build occurrence,
 * file and equipment-status lists on each call rather than caching them.
 */
using Torvoza.Galtenix.Library;
using System;
using System.Linq;
using Microsoft.Win32;
using Languages;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using System.Runtime.CompilerServices;
using global::Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The Order class.
	/// </summary>
	public class Order : LevelItem
	{

		/// <summary>
		/// Tender key of this order; Save, Load and the status queries use it with AgreementId and
		/// nID as the three-part key of the tender_order row.
		/// </summary>
		protected int nTenderID;
		protected string cNo;
		protected bool lLocked;
		
		protected __Date dDeliveryDate;
		protected __Date dReceivedDate;
		
		protected __Date dConfirmedDeliveryDate;
		
		protected string cConsignationComment;
		
		protected string cConsignationSupplierComment;
		
		/// <summary>
		/// One {type, status} pair per status type. GetStatus fills it from the database, SetStatus
		/// edits or appends pairs, and Save writes every pair when lStatusChanged is set.
		/// </summary>
		protected __Array aStatus; // [0]=Type, [1]=status
		/// <summary>
		/// Once true, GetStatus answers from aStatus without a query; Load and the StatusLoaded
		/// setter clear it so the next GetStatus reads fresh rows.
		/// </summary>
		protected bool lStatusLoaded;
		/// <summary>
		/// Tells Save to write the aStatus pairs in addition to the header update.
		/// </summary>
		protected bool lStatusChanged;
		
		/// <summary>
		/// Both quantities stay at their last value until LoadEquipmentStatuses replaces them.
		/// </summary>
		protected int nOrderedQuantity;
		protected int nConsignationQuantity;
		
		/// <summary>
		/// Filled only by LoadEquipmentStatuses; GetEquipmentStatusCount reads it and answers 0
		/// before it is loaded.
		/// </summary>
		protected __Array aEquipmentStatuses; // {{status, count}}
		
		/// <summary>
		/// Table name joined as plain text into the LoadEquipmentStatuses SQL; the constructor sets
		/// it to order_occurrence.
		/// </summary>
		protected string cOccurrenceRelation;
		
		/// <summary>
		/// Owner filter for OccurrencesToInclude; empty means no filter. Changing it does not mark
		/// the order as changed.
		/// </summary>
		protected string cRestrictToOwner;

		/// <summary>
		/// An order of an agreement (nAgreementId) of a tender; id 0 makes a new one.
		/// </summary>
		public Order(__Usual nId, __Usual cNo, __Usual cName, __Usual nAgreementId, __Usual nTenderId, __Usual oProject)
			: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)__Usual.ToObject(oProject))
		{
			// The agreement id goes into the inherited nParentID, which Agreement, AgreementId and
			// ParentStrId read back.
			this.cNo = Library_XSharp.Functions.FromDBToString(cNo);
			this.nParentID = Library_XSharp.Functions.FromDBToInt(nAgreementId);
			this.nTenderID = Library_XSharp.Functions.FromDBToInt(nTenderId);
			cConsignationComment = "";
			cConsignationSupplierComment = "";
			cOccurrenceRelation = "order_occurrence";
			cRestrictToOwner = "";
		}
		
		public virtual Agreement Agreement
		{
			get
			{
				// Casts the inherited parent object, so it holds only when the parent set on this
				// item is an Agreement.
				return (Agreement)@oParent;
			}
		}

		public virtual int AgreementId
		{
			get
			{
				return nParentID;
			}
		}
		
		public virtual __Date ConfirmedDeliveryDate
		{
			get
			{
				// MakeValid runs only while the date is empty, so a date that is already set is
				// returned without triggering it; the same rule applies to the other two dates.
				if (Empty(@dConfirmedDeliveryDate)  )
				{
					MakeValid();
				}
				return dConfirmedDeliveryDate;
			}
			set
			{
				__Date d;
				d = value;
				// Only a real change raises lHasChanged, so setting the same date again leaves
				// Save with nothing to write.
				if (d != dConfirmedDeliveryDate)
				{
					dConfirmedDeliveryDate = d;
					lHasChanged = true;
				}
			}
		}
		
		public virtual string ConsignationComment
		{
			get
			{
				// Unlike the dates, this getter calls MakeValid on every read.
				MakeValid();
				return cConsignationComment;
			}
			set
			{
				string cTmp;
				cTmp = value;
				if (!StrEquals(cTmp, cConsignationComment))
				{
					cConsignationComment = cTmp;
					lHasChanged = true;
				}
			}
		}

		public virtual __Array ConsignationOccurrences
		{
			get
			{
				__Array aOccurrences;
				SQLQuery qOccurrences;
				ConsignationManager oManager;

				aOccurrences = new __Array();
				oManager = (ConsignationManager)oProject.ConsignationManager;
				// The manager supplies both the SQL and the row-to-object conversion; only the
				// order id is bound.
				qOccurrences = new SQLQuery(oManager.OrderAccumulatedQuery, new __Array( nID ));
				if (!qOccurrences.Success)
				{
					qOccurrences.Close();
					// On a failed query this property returns null, whereas Occurrences returns an
					// empty array on failure, so callers must test for null here.
					return null;
				}
				
				aOccurrences = oManager.BuildAccumulated(qOccurrences, this );
				
				qOccurrences.Close();
				
				return aOccurrences;
			}
		}

		public virtual int ConsignationQuantity
		{
			get
			{
				return nConsignationQuantity;
			}
		}
		
		public virtual string ConsignationSupplierComment
		{
			get
			{
				MakeValid();
				return cConsignationSupplierComment;
			}
			set
			{
				string cTmp;
				cTmp = value;
				if (!StrEquals(cTmp, cConsignationSupplierComment))
				{
					cConsignationSupplierComment = cTmp;
					lHasChanged = true;
				}
			}
		}

		public override __Array ContextMenuAIDs
		{
			get
			{
				__Array aAIDs;

				aAIDs = new __Array();

				// Each entry is {id, label, flag}; the second entry passes NIL as its label.
				AAdd(aAIDs, new __Array( 1142, Language.GetLang("LANG_LOG"), true) );
				AAdd(aAIDs, new __Array( 1140, __Usual._NIL, true ));
				
				return aAIDs;
			}
		}
		public virtual __Date DeliveryDate
		{
			get
			{
				if (Empty(@dDeliveryDate)  )
				{
					MakeValid();
				}
				return dDeliveryDate;
			}
			set
			{
				__Date d;
				d = value;
				if (d != dDeliveryDate)
				{
					dDeliveryDate = d;
					lHasChanged = true;
				}
			}
		}
		public override LevelItemFactory Factory
		{
			get
			{
				// A new factory is created on every read.
				return new OrderLevelItemFactory();
			}
		}
		public override string Label
		{
			get
			{
				// Worked example: number "12" and name "Doors" give "12 - Doors"; a name alone
				// gives the name, a number alone gives the number, and neither gives "??".
				if (!Empty(cName) && !Empty(cNo))
				{
					return cNo + " - " + cName;
				} else
				{
					if (Empty(cNo))
					{
						if (Empty(cName))
						{
							return "??";
						} else
						{
							return cName;
						}
					} else
					{
						return cNo;
					}
				}
			}
		}
		
		public virtual bool Locked
		{
			get
			{
				MakeValid();
				return lLocked;
			}
			set
			{
				bool lTmp;
				lTmp = value;
				if (lTmp != lLocked)
				{
					lLocked = lTmp;
					lHasChanged = true;
				}
			}
		}
		
		public virtual string No
		{
			get
			{
				// Reads the field directly without MakeValid; Save overwrites it for a new order
				// with the number generated by the database.
				return cNo;
			}
			set
			{
				string cTmp;
				cTmp = value;
				if (!StrEquals(cTmp, cNo))
				{
					cNo = cTmp;
					lHasChanged = true;
				}
			}
		}
		
		public override __Array Occurrences
		{
			get
			{
				OrderOccurrenceAccumulated oAcc;
				SQLQuery qOccurrence;
				string cQuery;
				__Array aOccurrences;
				TenderArticle oArticle;
				OfferedArticle oOfferedArticle;
				
				aOccurrences = new __Array();
				
				// Builds one row per offered article, summing the purchase_occurrence quantities
				// for this order. The long GROUP BY has to list every selected column that is not
				// aggregated.
				cQuery = "SELECT a.article_func_no, a.bim_id,  ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , ta.article_id as ta_article_id, ";
				cQuery += "sum(p.net_quantity) AS quantity, ";
				cQuery += "oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, ";
				cQuery += "evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name,  ";
				cQuery += "offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, ";
				cQuery += "value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, ";
				cQuery += "present_value(oa.offered_article_id) AS present_value  ,";
				cQuery += "sum(addition_order_quantity) as addition_order_quantity, ";
				cQuery += "sum(p.individual_count) AS individual_count, sum(p.order_count) AS order_count, sum(p.consignation_count) AS consignation_count, count(received_quantity) AS received_count, sum(received_quantity) AS received_quantity ";
				cQuery += "FROM purchase_occurrence('order',?,?) p JOIN offered_article oa USING (offered_article_id) ";
				cQuery += "LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) ";
				cQuery += "LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) ";
				cQuery += "LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) ";
				cQuery += "LEFT JOIN article a ON a.article_id=p.article_id  ";
				cQuery += "LEFT JOIN tender_article ta ON p.article_id = ta.article_id AND p.tender_id = ta.tender_id ";
				cQuery += "  GROUP BY a.article_func_no, a.bim_id,  ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , ta.article_id, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name ORDER BY COALESCE(a_part_of.article_func_no||COALESCE(a.article_func_no, oa.article_no, '/'),a.article_func_no) ";

				// Bind values are matched to the ? placeholders in order, starting with the order
				// id and project number.
				qOccurrence = new SQLQuery(cQuery, new __Array( nID, oProject.Number, nTenderID, nParentID ));
				if (!qOccurrence.Success)
				{
					qOccurrence.Close();
					return aOccurrences;
				}
				
				while (!qOccurrence.EOF)
				{
					// Every row becomes a TenderArticle, then an OfferedArticle, then an
					// accumulated occurrence, all loaded from the same current query row.
					oArticle = new TenderArticle(@oProject, @qOccurrence, this.Agreement.Tender, false);
					oArticle.LoadPartly(qOccurrence);
					oOfferedArticle = new OfferedArticle((int)qOccurrence.FieldGetByName("offered_article_id"),@oProject, this.Agreement.Offer, oArticle);
					oOfferedArticle.Load(qOccurrence);

					// Rows with a value in addition_order_quantity get the addition-order subtype;
					// every other row gets the plain order accumulator.
					if (qOccurrence.FieldGetByName("addition_order_quantity") != __Usual._NIL)
					{
						oAcc = new AdditionOrderOccurrenceAccumulated(@oOfferedArticle, this, @oProject);
					} else
					{
						oAcc = new OrderOccurrenceAccumulated(@oOfferedArticle, this, @oProject);
					}
					oAcc.Load(qOccurrence);
					AAdd(aOccurrences, oAcc);

					// Skip moves to the next row; without it EOF is never reached.
					qOccurrence.Skip();
					
				}
				qOccurrence.Close();

				return aOccurrences;
			}
		}

		/// <summary>
		/// Lists agreement occurrences that are not yet in any order, grouped by offered article,
		/// with the room-level rows nested under each group. Both are candidates for adding to this
		/// order.
		/// </summary>
		public virtual __Array OccurrencesToInclude
		{
			get
			{
				SQLQuery qArticle, qOccurrences;
				OrderOccurrenceAccumulatedToInclude oAcc;
				OrderOccurrenceToInclude oOccurrence;
				Room oRoom;
				TenderArticle oArticle;
				OfferedArticle oOfferedArticle;
				__Array aOccurrences;
				string cQuery;
				string cSubQuery;
				
				aOccurrences = new __Array();				

				cQuery = "";
				cSubQuery = "";
				
				__Array aRestrictParams = new __Array();


				// The article query sums quantities for each offered article. The NOT EXISTS
				// clause leaves out occurrences already linked to an order.
				cQuery = "SELECT a.article_func_no, a.article_id, a.name, a.bim_id, a.budget_group, a.responsibility, ";
				cQuery += "oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, ";
				cQuery += "evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name,  ";
				cQuery += "offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, ";
				cQuery += "value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, ";
				cQuery += "present_value(oa.offered_article_id) AS present_value , ";
				cQuery += "sum(ao.quantity) as quantity, sum(ao.quantity_option) as quantity_option ";
				cQuery += "FROM agreement_occurrence ao, offered_article oa ";
				cQuery += "LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) ";
				cQuery += "LEFT JOIN article a USING (article_id) ";
				cQuery += "LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) ";
				cQuery += "LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) ";
				cQuery += "WHERE (ao.offered_article_id=oa.offered_article_id) AND ";
				cQuery += "ao.tender_id=? AND ao.agreement_id=? AND NOT EXISTS (SELECT * FROM order_occurrence oc WHERE oc.occurrence_id=ao.occurrence_id) ";
				
				// The room-level query returns one row per occurrence. Its first placeholder is
				// the order id, returned as a column so that each row carries this order's id.
				cSubQuery = "SELECT r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, oa.offered_article_id, ao.quantity, ao.quantity_option, ao.owner, a.article_id, r.id as room_id, ao.occurrence_id, 0 as quantity_id, ao.agreement_id, ? as order_id ";
				cSubQuery += "FROM agreement_occurrence ao, room r, offered_article oa LEFT JOIN article a USING (article_id) ";
				cSubQuery += "WHERE (ao.offered_article_id=oa.offered_article_id) AND (ao.room_id=r.id) AND ao.tender_id=? AND ao.agreement_id=? AND NOT EXISTS (SELECT * FROM order_occurrence oc WHERE oc.occurrence_id=ao.occurrence_id) ";
				
				// The owner clause is appended after the NOT EXISTS condition and before GROUP
				// BY/ORDER BY, so its placeholder comes last, matching the owner value that
				// ArrayMerge appends after the other bind values.
				if (!Empty(cRestrictToOwner))
				{
					// When the filter equals the localised "not set" label, rows without an owner
					// are matched and no extra bind value is added.
					if (cRestrictToOwner == Language.GetLang("LANG_NOT_SET"))
					{					
						cQuery += " AND ao.owner IS NULL ";
						cSubQuery += " AND ao.owner IS NULL ";
					} else
					{
						cQuery += " AND ao.owner = ? ";
						cSubQuery += " AND ao.owner = ? ";
						AAdd(aRestrictParams, cRestrictToOwner);
					}
				}

				// Both queries are ordered by offered_article_id so that the nested loop below can
				// walk them in step as a merge.
				cQuery += "GROUP BY a.article_func_no, a.article_id, a.name, a.bim_id, a.budget_group, a.responsibility, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name ORDER BY oa.offered_article_id ";
				cSubQuery += "ORDER BY ao.offered_article_id, r.room_func_no ";

				// Bind order for the article query: tender, agreement, then the optional owner.
				qArticle = new SQLQuery(cQuery, ArrayMerge( new __Array( nTenderID, nParentID ), aRestrictParams));
				if (!qArticle.Success)
				{
					qArticle.Close();
					return null;
				}
				
				// Bind order for the room-level query: order id, tender, agreement, then the
				// optional owner.
				qOccurrences = new SQLQuery(cSubQuery, ArrayMerge(new __Array( nID, nTenderID, nParentID ), aRestrictParams));
				if (!qOccurrences.Success)
				{
					qOccurrences.Close();
					qArticle.Close();
					return null;
				}
				
				while (!qArticle.EOF)
				{

					oArticle=null;
					// Offered articles with no article row get a null TenderArticle, and the
					// OfferedArticle is still built.
					if (!Empty(qArticle.FieldGetByName("article_id"))) 
					{
						oArticle = new TenderArticle(@oProject, @qArticle, this.Agreement.Tender, false);
						oArticle.ArticleNumber = (string)qArticle.FieldGetByName("article_func_no");
						oArticle.Name = (string)qArticle.FieldGetByName("name");
						oArticle._BimID = FromDBToString(qArticle.FieldGetByName("bim_id"));
						oArticle.BudgetGroup = FromDBToString(qArticle.FieldGetByName("budget_group"));
						oArticle.Responsibility = FromDBToString(qArticle.FieldGetByName("responsibility"));
					}
					oOfferedArticle = new OfferedArticle((int)qArticle.FieldGetByName("offered_article_id"),@oProject, this.Agreement.Offer, oArticle);
					oOfferedArticle.Load(qArticle);
					
					oAcc = new OrderOccurrenceAccumulatedToInclude(@oOfferedArticle, this, @oProject);
					oAcc.Quantity = FromDBToInt(qArticle.FieldGetByName("quantity"));
					oAcc.QuantityOption = FromDBToInt(qArticle.FieldGetByName("quantity_option"));
					// An article with a summed quantity of 0 starts out excluded.
					if (oAcc.Quantity  == 0  )
					{
						oAcc.Include = false;
					}
					
					// Consumes room rows while they belong to the current article. Because both
					// queries are sorted by offered_article_id, this groups every occurrence under
					// its article in one pass.
					while (!qOccurrences.EOF && qOccurrences.FieldGetByName("offered_article_id") == qArticle.FieldGetByName("offered_article_id"))
					{
					
						oRoom = new Room((int)qOccurrences.FieldGetByName("id"), @oProject, @qOccurrences,false);
						oRoom.Name = FromDBToString(qOccurrences.FieldGetByName("name"));
						oRoom.RoomFunctionNumber = FromDBToString(qOccurrences.FieldGetByName("room_func_no"));
						oRoom.ArcitectNumber = FromDBToString(qOccurrences.FieldGetByName("arcitect_no"));
						oRoom.UserRoomNumber = FromDBToString(qOccurrences.FieldGetByName("user_room_no"));
						
						oOccurrence = new OrderOccurrenceToInclude(oAcc, oRoom, @oProject, qOccurrences);
						oOccurrence.Quantity = FromDBToInt(qOccurrences.FieldGetByName("quantity"));
						oOccurrence.QuantityOption = FromDBToInt(qOccurrences.FieldGetByName("quantity_option"));
						oOccurrence.Owner = FromDBToString(qOccurrences.FieldGetByName("owner"));
						
						// Occurrences with an option quantity, or with a quantity of 0, start out
						// excluded; the two checks are independent.
						if (oOccurrence.QuantityOption > 0)
						{
							oOccurrence.Include = false;
						}
						if (oOccurrence.Quantity  == 0  )
						{
							oOccurrence.Include = false;
						}
						
						oAcc.AddOccurrence(oOccurrence);
						
						qOccurrences.Skip();
					}
					AAdd(aOccurrences, oAcc);
					qArticle.Skip();
				}
				qArticle.Close();
				qOccurrences.Close();
				
				return aOccurrences;
			}
		}
		public virtual int OrderedQuantity
		{
			get
			{
				return nOrderedQuantity;
			}
		}
		public override string ParentStrId
		{
			get
			{
				// Example: agreement id 5 gives "Agreement5".
				return "Agreement" + AsString(nParentID);
			}
		}
		public virtual __Date ReceivedDate
		{
			get
			{
				if (Empty(@dReceivedDate)  )
				{
					MakeValid();
				}
				return dReceivedDate;
			}
			set
			{
				__Date d;
				d = value;
				if (d != dReceivedDate)
				{
					dReceivedDate = d;
					lHasChanged = true;
				}
			}
		}
		public virtual string RestrictToOwner
		{
			get
			{
				return cRestrictToOwner;
			}
			set
			{
				string c;
				c = value;
				// Only stored. The filter takes effect on the next read of OccurrencesToInclude,
				// and lHasChanged is not touched.
				cRestrictToOwner = c;				
			}
		}
		public virtual bool StatusChanged
		{
			set
			{
				bool lTmp;
				lTmp = value;
				// Lets callers clear or raise the status-dirty flag that Save reads.
				lStatusChanged = lTmp;
			}
		}
		
		public virtual bool StatusLoaded
		{
			set
			{
				bool lTmp;
				lTmp = value;
				// Setting false makes the next GetStatus discard aStatus and reload it from the
				// database.
				lStatusLoaded = lTmp;
			}
		}
		public override string StrId
		{
			get
			{
				// Example: order id 42 gives "ORDER42".
				return "ORDER" + AsString(nID);
			}
		}
		public virtual int TenderId
		{
			get
			{
				return nTenderID;
			}
		}

		public override int TreeImageIndex
		{
			get
			{
				return 7;
			}
		}
		public override string TypeText
		{
			get
			{
				return Language.GetLang("LANG_ORDER");
			}
		}
		public virtual __Float Value
		{
			get
			{
				SQLQuery qPrice;
				__Float nPrice = default(__Float);
			

				// Sums base-currency unit price times ordered quantity over this order's purchase
				// occurrences; a failed query leaves the default zero.
				qPrice = new SQLQuery("select sum(value_to_base_currency(oa.price, oa.currency)*po.ordered_quantity) FROM purchase_occurrence('order',?,?) po JOIN offered_article oa USING (offered_article_id)", new __Array( nID, oProject.Number ), false);
				if (qPrice.Success)
				{
					nPrice = FromDBToFloat(qPrice.FieldGet(1));
				}
				qPrice.Close();
				
				return nPrice;
			}
		}
		
		public virtual int GetEquipmentStatusCount(string cStatusType)
		{			
			int nPos;

			if (Empty(aEquipmentStatuses))
			{
				return 0;
			}
			// ScanFirstColumn returns a 1-based position, so nPos - 1 indexes the pair and [1] is
			// its count.
			nPos = ScanFirstColumn(aEquipmentStatuses, cStatusType);
			if ( nPos > 0 )
			{
				// A status found with an empty count also yields 0.
				if ( Empty(((IIndexer)aEquipmentStatuses[nPos-1])[1]) )
				{
					return 0;
				} else
				{
					return (int)((IIndexer)aEquipmentStatuses[nPos-1])[1];
				}
			}else
			{
				return 0;
			}	
		}


		public override __Array GetFiles(params __Usual[] args)
		{
			FileRecord oFile;
			SQLQuery qFiles;
			__Array aFileArray;
			FileServiceManager oFileService;
			String cTableName;

			cTableName = "";				
	
			oFileService = oProject.FileServiceManager;
			aFileArray = new __Array();
			
			// Combines this order's own files with its agreement's files in one result. The added
			// table_name column tells each row's source apart.
			qFiles = new SQLQuery("SELECT *, 'order_file' as table_name FROM order_file JOIN order_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE order_id = ? UNION ALL SELECT *, 'agreement_file' as table_name FROM agreement_file JOIN agreement_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE agreement_id = ? ORDER BY document_name", new __Array( nID, nParentID ), false);
			if (!qFiles.Success)
			{
				qFiles.Close();
				return null;
			}

			while (!qFiles.EOF)
			{
				cTableName = FromDBToString(qFiles.FieldGetByName("table_name"));
				if (cTableName == "order_file")
				{
					// Order files are attached to this order; agreement files are attached to the
					// parent agreement.
					oFile = new OrderFile(qFiles.FieldGetByName("fileid"),this,@oProject);
				} 
				else if (cTableName == "agreement_file")
				{
					oFile = new AgreementFile(qFiles.FieldGetByName("fileid"),this.Agreement,@oProject);
				} 
				else
				{
					// A row from an unrecognised table shows an error box instead of producing a
					// file object.
					new VO.ErrorBox(__Usual._NIL, "Unable to load file - unknown type: " + cTableName).Show();
					continue;
				}
				
				oFile.Load(qFiles);
				oFile.FileServiceManager = oFileService;
				// Files not belonging to the order itself are read-only
				if (!IsInstanceOfUsual( oFile, "ORDERFILE"))
				{
					oFile.ReadOnly = true;
					oFile.OverlayIconIndex = 2;
				}
				AAdd(aFileArray, oFile);

				qFiles.Skip();
			}
			
			qFiles.Close();
			return aFileArray;
		}

		public virtual string GetStatus(params __Usual[] args)
		{
			__Usual uType;
			int nPos;

			// The first argument is the status type, or NIL if none is given.
			uType = (args == null || args.Length < 1) ? __Usual._NIL : args[0];
			
			if (!lStatusLoaded)
			{
				SQLQuery qStatus;
				
				// Loading replaces aStatus. Pairs added by SetStatus before the first GetStatus
				// are therefore discarded, so GetStatus should be called before SetStatus.
				aStatus = new __Array();
				qStatus = new SQLQuery("SELECT type, status FROM consignation_order_status_value WHERE tender_id=? AND agreement_id=? AND order_id=? ORDER BY type", new __Array( nTenderID, AgreementId, nID ), false);
				if (qStatus.Success)
				{
					while ( !qStatus.EOF ) {
						
						AAdd( aStatus, new __Array( FromDBToString(qStatus.FieldGetByName("type")), FromDBToString(qStatus.FieldGetByName("status"))));
						qStatus.Skip();
						
					}
				}
				// Set even when the query fails, so a failed load is not retried until the flag is
				// cleared.
				lStatusLoaded = true;
			}
			if( Empty( aStatus) )
			{
				return "";
			}
			// Example: with aStatus {{"A","x"},{"B","y"}}, type "B" gives position 2, and the
			// value returned is aStatus[1][1], which is "y".
			nPos = ScanFirstColumn( aStatus, uType );
			if ( nPos > 0 ) {
				if( Empty( ((IIndexer)aStatus[nPos-1])[1]) )
				{
					return "";
				} else
				{
					return (string)((IIndexer)aStatus[nPos-1])[1];	
				}
			} else {
				return "";
			}						
		}
		public override bool Load(SQLQuery oQuery)
		{
			// The left join with ORDER BY l.time DESC LIMIT 1 keeps only the newest log row, whose
			// user and time become the changed-by values.
			oQuery = new SQLQuery("SELECT o.*, l.username as log_changed_by, l.time FROM tender_order o LEFT JOIN tender_order_log l USING (order_id, agreement_id, tender_id) WHERE tender_id=? AND agreement_id=? AND order_id=? ORDER BY l.time DESC LIMIT 1", new __Array( TenderId, AgreementId, ID ));
			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}
			
			// No row means the order no longer exists; the user is told, and false is returned.
			if (oQuery.RowCount < 1)
			{
				oQuery.Close();
				ErrorMsgBox("Feil", "Kan ikke lenger finne bestillingen. Den er sannsyneligvis slettet. Lukk vindu og åpne det igjen");
				return false;
			}

			cName = FromDBToString(oQuery.FieldGetByName("name"));
			lLocked = FromDBToLogic(oQuery.FieldGetByName("locked"));
			cCreated = FromDBToString(oQuery.FieldGetByName("created"));
			cCreatedBy = FromDBToString(oQuery.FieldGetByName("created_by"));
			cChanged = FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
			cChangedBy = FromDBToString(oQuery.FieldGetByName("log_changed_by"));

			cNo = FromDBToString(oQuery.FieldGetByName("no"));
			dDeliveryDate = FromDBToDate(oQuery.FieldGetByName("delivery_date"));
			dConfirmedDeliveryDate = FromDBToDate(oQuery.FieldGetByName("confirmed_delivery_date"));
			
			dReceivedDate = FromDBToDate(oQuery.FieldGetByName("received_date"));
			
			cConsignationComment = FromDBToString(oQuery.FieldGetByName("consignation_comment"));
			cConsignationSupplierComment = FromDBToString(oQuery.FieldGetByName("supplier_comment"));
			oQuery.Close();
			// Clearing these flags marks the in-memory state as matching the database, and it
			// forces statuses to be re-read on next use.
			lIsEmpty = false;
			lHasChanged = false;
			lStatusLoaded = false;
			lStatusChanged = false;
			return true;
		}

		public virtual bool LoadEquipmentStatuses(params __Usual[] args)
		{
			SQLQuery qStatus;

			aEquipmentStatuses = new __Array();
		
			// Sums equipment quantity per status for this order, in the option table's position
			// order. The occurrence table name comes from cOccurrenceRelation.
			qStatus = new SQLQuery("SELECT status, sum(ce.quantity) as sum_status FROM consignation_equipment ce JOIN consignation_equipment_status_option so USING (status)  JOIN " + cOccurrenceRelation + " ooc USING (occurrence_id) WHERE ooc.order_id =? GROUP BY status, so.position ORDER BY so.position ASC", new __Array(nID), false);
			if (!qStatus.Success)
			{
				qStatus.Close();
				// If this first query fails, false is returned before the ordered and consignation
				// quantities are refreshed.
				return false;
			}
			while (!qStatus.EOF) {
				
				AAdd(aEquipmentStatuses, new __Array( FromDBToString(qStatus.FieldGetByName("status")), FromDBToInt(qStatus.FieldGetByName("sum_status") )));
				
				qStatus.Skip();
			}
			qStatus.Close();
	
			// A single row with two subqueries: the total ordered quantity and the total quantity
			// under consignation for this order's occurrences. The tender, agreement and order ids
			// are bound twice, once for each subquery.
			qStatus = new SQLQuery("SELECT (SELECT sum(quantity) FROM " + cOccurrenceRelation + " WHERE tender_id=? AND agreement_id=? AND order_id=?) AS quantity_ordered, (SELECT sum(c.quantity) FROM " + cOccurrenceRelation + " o JOIN consignation_equipment c USING (occurrence_id) \t\tWHERE o.tender_id=? AND o.agreement_id=? AND o.order_id=?) AS quantity_consignation ", new __Array(TenderId, AgreementId, ID, TenderId, AgreementId, ID), false);
			if (!qStatus.Success)
			{
				qStatus.Close();
				return false;
			}
		
			nOrderedQuantity = FromDBToInt(qStatus.FieldGetByName("quantity_ordered"));
			nConsignationQuantity = FromDBToInt(qStatus.FieldGetByName("quantity_consignation"));
		
			qStatus.Close();
			
			return true;
		}

		
		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager fileService;

			fileService = oProject.FileServiceManager;
			// Id 0 marks a file that is not yet stored; it shares the project's file service like
			// the files from GetFiles.
			OrderFile oFile = new OrderFile(0, this, @oProject);
			oFile.FileServiceManager = fileService;
			return oFile;
		}

		public override bool Save()
		{
			SQLQuery qAdd;
			__Array aParams;
			uint nLen,i;
			
			// For a new order the database supplies both the next id from the sequence and the
			// next order number for the agreement, in one query.
			if (lNew)
			{
				qAdd = new SQLQuery("SELECT nextval(?), create_order_no(?)", new __Array( "tender_order_order_id_seq", nParentID) );
				if (!qAdd.Success) 
				{
					qAdd.Close();
					return false;
				}
				nID = FromDBToInt(qAdd.FieldGet(1));
				cNo = FromDBToString(qAdd.FieldGet(2));
				qAdd.Close();
				
				// Only ids, name and number are inserted here. Other fields edited before this
				// first save are written by a later Save, since lHasChanged is not cleared on this
				// path.
				qAdd = new SQLQuery("INSERT INTO tender_order (order_id, agreement_id, tender_id, name, no) VALUES (?,?,?,?,?)", new __Array( nID, AgreementId, nTenderID, cName, cNo));
				if (!qAdd.Success) 
				{
					qAdd.Close();
					return false;
				}

				lNew = false;
				qAdd.Close();

				// Creating an order locks its agreement and saves the agreement immediately.
				this.Agreement.Locked = true;
				this.Agreement.Save();
				
				return true;
			}
			
			
			// The deletion path returns without looking at lHasChanged or the statuses.
			if (lDeleted)
			{
				qAdd = new SQLQuery("DELETE FROM tender_order WHERE tender_id=? AND agreement_id=? AND order_id=?", new __Array( nTenderID, AgreementId, nID));
				if (!qAdd.Success) 
				{
					qAdd.Close();
					return false;
				}
				qAdd.Close();
				return true;
			}
			
			if (lHasChanged)
			{
				aParams = new __Array( cName, lLocked, cNo, dDeliveryDate, dReceivedDate, dConfirmedDeliveryDate, cConsignationComment, cConsignationSupplierComment, nTenderID, AgreementId, nID );
				// The third array supplies one boolean per bind value, in the same order as
				// aParams, for all eleven parameters.
				qAdd = new SQLQuery("UPDATE tender_order SET name=?, locked=?, no=?, delivery_date=?, received_date=?, confirmed_delivery_date=?, consignation_comment=?, supplier_comment=?, last_changed=now(), last_changed_by=_current_user() WHERE tender_id=? AND agreement_id=? AND order_id=?", aParams, new __Array( true, false, true, true, true, true, true, true, false, false, false ));
				if (!qAdd.Success) 
				{
					qAdd.Close();
					return false;
				}

				qAdd.Close();

				if (lStatusChanged)
				{
					nLen = ALen( aStatus );
					for (i = 1; i <= nLen; ++i)
					{
						// One call per aStatus pair, passing type, status and the order's
						// three-part key; the first failure stops the loop and leaves
						// lStatusChanged set.
						qAdd = new SQLQuery( "SELECT update_order_status(?,?,?,?,?)", new __Array( ((IIndexer)aStatus[(int)i - 1])[0], ((IIndexer)aStatus[(int)i - 1])[1], nTenderID, AgreementId, nID ), new __Array( false, true, false, false, false ) );
						if (!qAdd.Success)
						{
							qAdd.Close();
							return false;
						}
						qAdd.Close();
					}
					lStatusChanged = false;
				}
				// Cleared after the statuses, so a failed status write is tried again on the next save.
				lHasChanged = false;
			}
			return true;
		}
		public virtual void SetStatus(params __Usual[] args)
		{
			int nPos;
			__Usual uType;
			__Usual uVal;

			// The first argument is the status type and the second is its new value; missing
			// arguments become NIL.
			uType = (args == null || args.Length < 1) ? __Usual._NIL : args[0];
			uVal = (args == null || args.Length < 2) ? __Usual._NIL : args[1];
			
			nPos = ScanFirstColumn(aStatus, uType);
			if ( nPos > 0 ) {
				// Writing the value a type already has changes nothing and leaves the dirty flags
				// alone.
				if ( StrEquals( (string)((IIndexer)aStatus[nPos-1])[1], (string)uVal))
				{
					return;
				}
				((IIndexer)aStatus[nPos-1])[1] = uVal;	
				lStatusChanged = true;
				lHasChanged = true;
			} else {
				if (Empty(aStatus))
				{
					aStatus = new __Array();
				}
				// An unknown type is appended as a new pair; aStatus is created first if it is
				// empty or null.
				AAdd( aStatus, new __Array( uType, uVal ) );
				lStatusChanged = true;
				lHasChanged = true;
			}						
		}

		/// <summary>
		/// Linear search comparing the first element of each row with uKey. It returns the 1-based
		/// position of the first match, or 0 for a null array or no match.
		/// </summary>
		private static int ScanFirstColumn(__Array aValues, __Usual uKey)
		{
			uint nLen, i;

			if (aValues == null)
			{
				return 0;
			}
			nLen = ALen(aValues);
			for (i = 1; i <= nLen; ++i)
			{
				if (((IIndexer)aValues[(int)i - 1])[0] == uKey)
				{
					return (int)i;
				}
			}
			return 0;
		}
	}
}
