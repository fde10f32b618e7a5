/*
 * Models one supplier's offered article in a tender and maps it to and from the offered_article
 * table through SQLQuery. Load fills the fields from a row, either one the caller passes or one it
 * fetches itself. Save inserts, deletes or updates depending on lNew, IsDeleted and lHasChanged,
 * and the property setters feed that last flag. The price figures are computed by database
 * functions, cached by _LoadPrices, and refreshed by UpdatePrices after a saved price or currency
 * change. The list-returning methods query related rows, wrap each row in its own object, and
 * return an empty array when the query fails; GetFiles returns null instead.
 */
using Frontend.Infrastructure.Preferences;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using System.Linq;
using VO;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The OfferedArticle class.
	/// </summary>
	public class OfferedArticle : DBItem
	{
		/// <summary>
		/// Set from the Offer passed to the constructor, or through TenderId for the tender. Load
		/// never reads them back, and only the INSERT branch of Save writes them to the table.
		/// </summary>
		protected int nSupplierId;
		protected int nTenderId;
		/// <summary>
		/// Copied from the tender article's ID in the constructor and 0 when there is none.
		/// GetFiles adds article-level files only when this is nonzero.
		/// </summary>
		protected int nArticleId;
		/// <summary>
		/// ID of the offered article this one is an alternative to, or 0 for an original offer.
		/// Alternatives chooses its WHERE clause on this value.
		/// </summary>
		protected int nAlternativeToId;
		protected int nManufacturerId;

		protected string cCurrency;
		protected string cModelNo;
		protected string cModelName;
		protected string cFabricate;
		protected string cComment;
		protected string cAlternativeToNo;
		protected string cEvaluation;
		protected string cStatus;
		/// <summary>
		/// Amount in cCurrency. CorrectedPrice and LifetimeCostPrice do not use it directly; they
		/// use the converted values cached below.
		/// </summary>
		protected __Float nPrice;
		protected __Float nEvaluationSum;
		/// <summary>
		/// Parent offered article when this row is a sub-component. It comes from part_of, which
		/// Save writes only on insert.
		/// </summary>
		protected int nPartOf;
		/// <summary>
		/// Built in SQL as the parent's article_func_no plus "." and its alternative_no when one
		/// exists. For example, "12" with "A1" gives "12.A1", and "12" with no alternative number
		/// gives "12".
		/// </summary>
		protected string cPartOfArticleNo;

		/// <summary>
		/// Typed as the base Article. The TenderArticle property casts it, so the value must really
		/// be a TenderArticle before that getter or anything built on it is read.
		/// </summary>
		protected Article oTenderArticle;
		protected Offer oOffer;
		protected string cSupplierName;

		protected string cManufacturerName;

		/// <summary>
		/// Icon index read through StatusIconIndex and written through StatusIndex. The constructor
		/// starts it at 3.
		/// </summary>
		protected int nStatus;

		protected Agreement oAgreement;

		/// <summary>
		/// Raised by the Price and Currency setters. Save consumes and clears it after a successful
		/// UPDATE by calling UpdatePrices.
		/// </summary>
		protected bool lUpdatePrices;
		/// <summary>
		/// Database-computed values that _LoadPrices caches. They are never recomputed in memory,
		/// so they stay stale after a price edit until Save and UpdatePrices run.
		/// </summary>
		protected __Float nCurrencyCalculatedPrice;
		protected __Float nSumPriceCorrections;
		protected __Float nPresentValue;
		protected __Array aEvaluationMatrix;

		public virtual Agreement Agreement
		{
			get { return oAgreement; }
			set { oAgreement = value; }
		}

		public virtual string AgreementNo
		{
			// Reads through oAgreement, which only the Agreement setter assigns, so that setter
			// has to run first.
			get { return oAgreement.No; }
		}

		public virtual __Array Alternatives
		{
			get
			{
				string cSQL = "";
				__Array aParams;
				__Array aResult = new __Array();

				// Selects the same column aliases that Load reads, plus the tender_article and
				// article columns that TenderArticle.LoadPartly takes from the same row.
				cSQL = @"SELECT a.article_func_no, a.bim_id, a.responsibility, a.budget_group, 
							ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, 
							ta.note, ta.progress_comment, ta.conclusion ,
							oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, 
							oa.price as oa_price, oa.currency,
							oa.article_no as article_no, oa.article_name,   
							oa.article_model, oa.fabricate, 
							oa.comment AS offered_comment, oa.evaluation,   
							oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, 
							a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no,	
							evaluation_sum(oa.offered_article_id) AS evaluation_sum,
							m.name as manufacturer_name, 
							offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, 
							value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, 
							present_value(oa.offered_article_id) AS present_value 
						FROM offered_article oa 
						LEFT JOIN tender_article ta USING (tender_id, article_id) 
						LEFT JOIN article a USING (article_id) 
						LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id)
						LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id)
						LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id)
						";

				// For an alternative, returns its siblings and the original offer but not itself.
				// For an original, returns the rows that point back to it through alternative_to.
				if (!Empty(nAlternativeToId))
				{
					// Parameters in order are the original's ID twice, then this row's ID to
					// exclude it. With alternative_to = 7 and nID = 9, it returns the rows
					// pointing at 7, plus row 7 itself, minus row 9.
					cSQL = cSQL + @" WHERE (oa.alternative_to=? OR oa.offered_article_id=?) AND oa.offered_article_id !=?";
					aParams = new __Array { nAlternativeToId, nAlternativeToId, nID };
				}
				else
				{
					cSQL = cSQL + @" WHERE oa.alternative_to=?";
					aParams = new __Array { nID };
				}

				TenderArticle oTenderArticle;
				OfferedArticle oOfferedArticle;
				SQLQuery oQuery = new SQLQuery(cSQL, aParams, false);

				if (oQuery.Success)
				{
					while (! oQuery.EOF)
					{
						oTenderArticle = null;
						// Rows without an article_id get no tender article, so the new object's
						// ArticleNumber falls back to the part-of number or the model number.
						if (! Empty(oQuery.FieldGetByName("article_id")))
						{
							// The tender is taken from this object's own tender article, so every
							// result shares this object's tender.
							oTenderArticle = new TenderArticle(oProject, oQuery, IVarGet(this.oTenderArticle, "Tender"), false);
							oTenderArticle.LoadPartly(oQuery);
						}

						// Each result shares this object's Offer. Load is given the open query, so
						// it reads the current row and does not close the query.
						oOfferedArticle = new OfferedArticle(Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id")), oProject, oOffer, oTenderArticle);
						oOfferedArticle.Load(oQuery);
						aResult.Add(oOfferedArticle);

						oQuery.Skip(1);
					}

					oQuery.Close();

					return aResult;
				}

				oQuery.Close();

				return aResult;
			}
		}

		public virtual int AlternativeToId
		{
			get { return this.nAlternativeToId; }
			set { this.nAlternativeToId = value; }
		}

		public virtual string AlternativeToNo
		{
			get { return this.cAlternativeToNo; }
			set
			{
				if (! Functions.StrEquals(value, cAlternativeToNo))
				{
					cAlternativeToNo = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int ArticleId
		{
			get { return this.nArticleId; }
			set { this.nArticleId = value; }
		}

		public virtual string ArticleNumber
		{
			get
			{
				// Prefers the tender article's number. Without one, a sub-component shows
				// "parent/model": for example, part-of "12.A1" with model "X5" gives "12.A1/X5".
				// Otherwise it shows the bare model number.
				string cReturn = "";
				if (! Empty(oTenderArticle))
				{
					cReturn = oTenderArticle.ArticleNumber;
				}
				else
				{
					if (! Empty(cPartOfArticleNo))
					{
						return cPartOfArticleNo + "/" + cModelNo;
					}
					cReturn = this.cModelNo;
				}

				return cReturn;
			}
		}

		public virtual string Comment
		{
			get { return this.cComment; }
			set
			{
				if (! Functions.StrEquals(value, cComment))
				{
					cComment = value;
					lHasChanged = true;
				}
			}
		}

		public virtual __Float CorrectedPrice
		{
			get
			{
				// Sums two cached database values, for example 1000 converted to base currency
				// plus 50 of corrections gives 1050. Editing Price does not change this until the
				// row is saved and prices are reloaded.
				return this.CurrencyCalculatedPrice + this.nSumPriceCorrections;
			}
		}

		public virtual string Currency
		{
			get
			{
				// Fills the field with the project's default currency on first read without
				// raising lHasChanged. After that, AddAlternative, which copies the field
				// directly, sees the default too.
				if (Empty(cCurrency))
				{
					cCurrency = oProject.AppData.DefaultCurrency;
				}

				return this.cCurrency;
			}
			set
			{
				// A real change also raises lUpdatePrices, because the base-currency conversion
				// depends on the currency.
				if (! Functions.StrEquals(value, cCurrency))
				{
					cCurrency = value;
					lHasChanged = true;
					lUpdatePrices = true;
				}
			}
		}

		public virtual __Float CurrencyCalculatedPrice
		{
			get { return this.nCurrencyCalculatedPrice; }
		}

		public virtual string Evaluation
		{
			get { return this.cEvaluation; }
			set
			{
				if (! Functions.StrEquals(value, cEvaluation))
				{
					cEvaluation = value;
					lHasChanged = true;
				}
			}
		}

		public virtual __Array EvaluationMatrix
		{
			get { return this.aEvaluationMatrix; }
		}

		public virtual __Float EvaluationSum
		{
			// Rounds only the returned value to one decimal for display; the stored sum from
			// evaluation_sum keeps full precision.
			get { return FloatFormat(this.nEvaluationSum, -1, 1); }
			set { this.nEvaluationSum = value; }
		}

		public virtual string Fabricate
		{
			get { return this.cFabricate; }
			set
			{
				if (! Functions.StrEquals(value, cFabricate))
				{
					cFabricate = value;
					lHasChanged = true;
				}
			}
		}

		public virtual __Float LifetimeCostPrice
		{
			get
			{
				// Adds the present value of lifetime costs to CorrectedPrice. With 1050 corrected
				// and 200 present value, it returns 1250.
				return this.CorrectedPrice + this.nPresentValue;
			}
		}

		public virtual string ModelName
		{
			get { return this.cModelName; }
			set
			{
				if (! Functions.StrEquals(value, cModelName))
				{
					cModelName = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string ModelNo
		{
			get { return this.cModelNo; }
			set
			{
				if (! Functions.StrEquals(value, cModelNo))
				{
					this.cModelNo = value;
					lHasChanged = true;
				}
			}
		}

		public virtual Offer Offer
		{
			get { return this.oOffer; }
		}

		public virtual string PartOfArticleNumber
		{
			get { return this.cPartOfArticleNo; }
			set { this.cPartOfArticleNo = value; }
		}

		public virtual int PartOfId
		{
			get { return this.nPartOf; }
		}

		public virtual __Float Price
		{
			get { return this.nPrice; }
			set
			{
				// Only an actual change flags the row; assigning the same value leaves both
				// lHasChanged and lUpdatePrices untouched.
				if (this.nPrice != value)
				{
					lHasChanged = true;
					lUpdatePrices = true;
					this.nPrice = value;
				}
			}
		}

		public virtual string Status
		{
			get { return cStatus; }
			set
			{
				if (! Functions.StrEquals(value, cStatus))
				{
					cStatus = value;
					lHasChanged = true;
				}
			}
		}

		public virtual int StatusIconIndex
		{
			get { return nStatus; }
		}

		public virtual int StatusIndex
		{
			// Write-only, paired with StatusIconIndex, which reads the same field.
			set { nStatus = value; }
		}

		public virtual int SupplierId
		{
			get { return this.nSupplierId; }
		}

		public virtual string SupplierName
		{
			get { return this.cSupplierName; }
			set { this.cSupplierName = value; }
		}

		public virtual TenderArticle TenderArticel
		{
			// Assigns the same field that the TenderArticle and Article getters read.
			set { this.oTenderArticle = value; }
		}

		public virtual TenderArticle TenderArticle
		{
			get { return (TenderArticle)this.oTenderArticle; }
		}

		public virtual Article Article
		{
			get { return this.oTenderArticle; }
		}

		public virtual string TenderArticleName
		{
			get
			{
				// Returns "-" for display when there is no tender article or it has no name.
				if (Empty(this.oTenderArticle) || Empty(this.oTenderArticle.Name))
				{
					return "-";
				}
				return this.oTenderArticle.Name;
			}
		}

		public virtual string TenderArticleBimid
		{
			get
			{
				if (Empty(this.oTenderArticle))
				{
					return "";
				}
				return this.oTenderArticle._BimID;
			}
		}

		public virtual string Responsibility
		{
			get
			{
				// Goes through the casting TenderArticle getter and returns "-" when any link in
				// the chain is empty. BudgetGroup below follows the same pattern.
				if (Empty(this.TenderArticle) || Empty(this.TenderArticle.PlannedArticle) || Empty(this.TenderArticle.PlannedArticle.Responsibility))
				{
					return "-";
				}
				return this.TenderArticle.PlannedArticle.Responsibility;
			}
		}

		public virtual string BudgetGroup
		{
			get
			{
				if (Empty(this.TenderArticle) || Empty(this.TenderArticle.PlannedArticle) || Empty(this.TenderArticle.PlannedArticle.BudgetGroup))
				{
					return "-";
				}
				return this.TenderArticle.PlannedArticle.BudgetGroup;
			}
		}

		public virtual string TenderArticleNumber
		{
			get
			{
				// Without a tender article number, a sub-component shows "parent/model" and
				// anything else shows "-". With one, an alternative number is appended after a
				// dot: "34" with "A2" gives "34.A2".
				if (Empty(this.oTenderArticle) || Empty(this.oTenderArticle.ArticleNumber))
				{
					if (!Empty(cPartOfArticleNo))
					{
						return cPartOfArticleNo + "/" + cModelNo;
					}
					return "-";
				}
				else if (!Empty(this.cAlternativeToNo))
				{
					return this.oTenderArticle.ArticleNumber + "." + this.cAlternativeToNo;
				}

				return this.oTenderArticle.ArticleNumber;
			}
		}

		public virtual __Float TenderArticlePrice
		{
			get
			{
				if (Empty(this.oTenderArticle))
				{
					// Returns 0 when there is no tender article, so callers always get a number.
					return 0;
				}
				return this.oTenderArticle.Price;
			}
		}

		public virtual int TenderId
		{
			get { return this.nTenderId; }
			set { this.nTenderId = value; }
		}

		public virtual int ManufacturerId
		{
			get { return this.nManufacturerId; }
			set
			{
				// Only a real change raises lHasChanged. ManufacturerName is a plain field that
				// Save does not write; it comes back from the supplier join on the next Load.
				if (this.nManufacturerId != value)
				{
					this.nManufacturerId = value;
					lHasChanged = true;
				}
			}
		}

		public virtual string ManufacturerName
		{
			get { return this.cManufacturerName; }
			set { this.cManufacturerName = value; }
		}

		public virtual bool _LoadPrices(SQLQuery oQuery)
		{
			// Expects the query row to carry these three aliases. Load and UpdatePrices both
			// supply them, so renaming an alias in any of those SQL texts breaks the cached
			// prices. It always returns true.
			this.nCurrencyCalculatedPrice = Functions.FromDBToFloat(oQuery.FieldGetByName("currency_calculated_price"));
			this.nSumPriceCorrections = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_price_corrections"));
			this.nPresentValue = Functions.FromDBToFloat(oQuery.FieldGetByName("present_value"));
			return true;
		}

		public virtual OfferedArticle AddAlternative(params __Usual[] aParams)
		{
			// The copy shares this object's offer and tender article and points back through
			// AlternativeToId. It is saved first, so the row exists with alternative_to set before
			// the count below.
			OfferedArticle oNew = new OfferedArticle(0, oProject, oOffer, oTenderArticle);
			oNew.Price = nPrice;
			oNew.Currency = cCurrency;
			oNew.ModelNo = cModelNo;
			oNew.Name = cName;
			oNew.ModelName = cModelName;
			oNew.Fabricate = cFabricate;
			oNew.Comment = cComment;
			oNew.AlternativeToId = nID;
			oNew.ManufacturerId = nManufacturerId;
			oNew.ManufacturerName = cManufacturerName;
			// This first Save takes the lNew path and inserts. The setters above have already
			// raised lHasChanged on the copy, and that flag stays set for the second Save.
			oNew.Save();

			// Set the alternative no
			// 1) get the default prefix from preferences
			// 2) count the number of alternatives
			// 3) generate the alternative number

			string cAlternativePrefix = this.oProject.AppData.GetPreferenceValue("default-alternative-prefix");
			// A missing preference produces a message box, but the method still continues with
			// "A".
			if (Empty(cAlternativePrefix))
			{
				new ErrorBox(__Usual._NIL, "No default alternative prefix. Set preference with key 'default-alternative-prefix' in preference table. Using 'A' as default").Show();
				cAlternativePrefix = "A";
			}

			// The count includes the copy that was just inserted, so the first alternative of an
			// offer gets number 1, the second gets 2, and so on.
			SQLQuery oCountAlternatives = new SQLQuery(
				@" SELECT count(*) FROM offered_article WHERE alternative_to=? ",
				new __Array { nID },
				false);
			// If the count fails, the copy stays saved but has no alternative number.
			if (! oCountAlternatives.Success)
			{
				oCountAlternatives.Close();
				return oNew;
			}

			// With prefix "A" and a count of 2 this gives "A2".
			oNew.AlternativeToNo = cAlternativePrefix + AsString(oCountAlternatives.FieldGet(1));

			oCountAlternatives.Close();


			// This second Save now takes the UPDATE branch, because lNew was cleared and
			// AlternativeToNo raised lHasChanged. If Price or Currency flagged the copy, it also
			// reloads the cached prices.
			oNew.Save();

			return oNew;
		}

		public virtual __Array AdditionOrderOccurrences(int nOrderId, int nAgreementID)
		{
			SQLQuery oQuery;
			OrderOccurrence oOrderOccurrence;
			Room oRoom;
			string cSql;
			__Array aResult = new __Array();

			// Groups one row per occurrence. count(*) is at least 1 per group, because
			// consignation_equipment is LEFT JOINed, while count(ce.occurrence_id) counts only
			// matched consignation rows. The status below compares the two.
			cSql = @"SELECT r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, 
						ooa.occurrence_id as occurrence_id, ooa.quantity, 0 as quantity_id, 
						ooa.agreement_id, ooa.order_id, ooa.owner, count(*) as order_count, 
						count(ce.occurrence_id) as received_count, sum(ce.quantity) as received_quantity
						FROM addition_order_occurrence ooa  
						JOIN purchase_occurrence p USING (occurrence_id) 
						JOIN room r ON ooa.room_id = r.id 
						LEFT JOIN article_individual ai ON (ooa.occurrence_id=ai.occurrence_id)
						LEFT JOIN consignation_equipment ce ON (
							(ce.occurrence_id=ooa.occurrence_id AND ai.individual_id IS NULL ) 
							OR (ce.occurrence_id=ooa.occurrence_id AND ai.individual_id=ce.individual_id))
						WHERE ooa.order_id=? AND ooa.agreement_id=? AND ooa.tender_id=? AND ooa.offered_article_id=? 
						GROUP BY r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, 
						ooa.occurrence_id, ooa.quantity, ooa.agreement_id, ooa.order_id, ooa.owner
						ORDER BY r.room_func_no ";

			// Parameter order follows the WHERE clause: order, agreement, this tender, this
			// offered article.
			oQuery = new SQLQuery(cSql, new __Array { nOrderId, nAgreementID, nTenderId, nID });
			if (! (oQuery.Success))
			{
				oQuery.Close();
				return aResult;
			}

			while (! (oQuery.EOF))
			{
				oRoom = new Room((int)oQuery.FieldGetByName("id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));

				oOrderOccurrence = new AdditionOrderOccurrence(this, oRoom, this.oProject, oQuery);
				oOrderOccurrence.Quantity = (int)oQuery.FieldGetByName("quantity");
				// Addition-order occurrences have no agreement quantity, so it is set to 0.
				oOrderOccurrence.QuantityInAgreement = 0;
				oOrderOccurrence.QuantityInConsignation = Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity"));
				// If every grouped row has a consignation match, status is 10; if some do, it is
				// 11; if none do, it is 6. For example, 3 rows with 2 matches gives 11.
				if (Functions.FromDBToInt(oQuery.FieldGetByName("order_count")) == Functions.FromDBToInt(oQuery.FieldGetByName("received_count")))
				{
					oOrderOccurrence.StatusIndex = 10;
				}
				else if (Functions.FromDBToInt(oQuery.FieldGetByName("received_count")) > 0)
				{
					oOrderOccurrence.StatusIndex = 11;
				}
				else
				{
					oOrderOccurrence.StatusIndex = 6;
				}

				oOrderOccurrence.Owner = Functions.FromDBToString(oQuery.FieldGetByName("owner"));
				aResult.Add(oOrderOccurrence);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		/// <summary>
		/// AddPriceCorrection
		/// </summary>
		public virtual PriceCorrection AddPriceCorrection(params __Usual[] aParams)
		{
			// The correction gets ID 0 and the default currency. It is not saved or added to any
			// list here; GetPriceCorrections sees it only once it is stored.
			PriceCorrection oPriceCorrection = new PriceCorrection(this, 0, oProject);

			oPriceCorrection.Currency = oProject.AppData.DefaultCurrency;

			return oPriceCorrection;
		}

		public virtual __Array AgreementOccurrences(int nAgreementId)
		{
			SQLQuery oQuery;
			AgreementOccurrence oOccurrence;
			Room oRoom;
			string cSql;
			__Array aResult = new __Array();

			// purchase_occurrence is called as a set-returning function with the agreement ID and
			// project number. Its rows are then limited to this offered article and paired with
			// their rooms.
			cSql = @"SELECT r.id, r.name, r.room_func_no, r.arcitect_no, r.description, r.user_room_no, 
                    occurrence_id, po.agreement_quantity as quantity, po.agreement_quantity_option as quantity_option, po.agreement_id, po.quantity_id, 
					po.equipment_list_type_id , order_count , consignation_count, received_quantity, tender_quantity, tender_quantity_option ,
					ordered_quantity, po.owner 
                    FROM purchase_occurrence('agreement',?,?) po, room r  
                 	WHERE po.offered_article_id=? AND po.room_id = r.id ORDER BY r.room_func_no";


			// Parameter order is agreement ID, project number, then this article's ID, matching
			// the two function arguments and the WHERE clause.
			oQuery = new SQLQuery(cSql, new __Array { nAgreementId, oProject.Number, ID });
			if (! (oQuery.Success))
			{
				oQuery.Close();
				return aResult;
			}

			while (! (oQuery.EOF))
			{
				oRoom = new Room((int)oQuery.FieldGetByName("id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				oRoom.Description = Functions.FromDBToString(oQuery.FieldGetByName("description"));
				oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));

				oOccurrence = new AgreementOccurrence(this, oRoom, this.oProject, oQuery, oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id")));
				oOccurrence.Quantity = (int)oQuery.FieldGetByName("quantity");
				oOccurrence.QuantityOption = (int)oQuery.FieldGetByName("quantity_option");

				// The status starts at 4 and stays there unless one of the checks below matches;
				// the first matching branch wins.
				oOccurrence.StatusIndex = 4;
				oOccurrence.Owner = Functions.FromDBToString(oQuery.FieldGetByName("owner"));

				// A NULL tender_quantity means the occurrence has no tender quantity. Its status
				// text is then taken from the language table, independently of the index chosen
				// below.
				if (oQuery.FieldGetByName("tender_quantity") == __Usual._NIL)
				{
					oOccurrence.Status = Languages.Language.GetLang("LANG_NEW_IN_AGREEMENT");
				}

				// Status becomes 10 when every order has a consignation and something was
				// received, 11 when only some consignation and receipt exist, and 5 when there is
				// an ordered quantity but nothing received.
				if (Functions.FromDBToInt(oQuery.FieldGetByName("order_count")) == Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) && Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
				{
					oOccurrence.StatusIndex = 10;
				}
				else if (Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) > 0 && Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity")) > 0)
				{
					oOccurrence.StatusIndex = 11;
				}
				else if (oQuery.FieldGetByName("ordered_quantity") != __Usual._NIL)
				{
					oOccurrence.StatusIndex = 5;
				}

				aResult.Add(oOccurrence);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		public virtual AdditionOrderOccurrence CreateAdditionOrderOccurrence(int nOrderId, int nAgreementId, int nRoomId)
		{
			// Builds an in-memory occurrence only; nothing is saved. Its room is created from the
			// ID alone, and the starting status 6 matches the no-receipt case in
			// AdditionOrderOccurrences.
			AdditionOrderOccurrence oOccurrence = new AdditionOrderOccurrence(this, new Room(nRoomId, oProject, null, true), this.oProject, XSharp.__Usual._NIL);
			oOccurrence.AgreementId = nAgreementId;
			oOccurrence.OrderId = nOrderId;
			oOccurrence.StatusIndex = 6;

			return oOccurrence;
		}

		public virtual AgreementOccurrence CreateAgreementOccurrence(int nAgreementId, int nRoomId)
		{
			AgreementOccurrence oOccurrence = new AgreementOccurrence(this, new Room(nRoomId, oProject, null, true), this.oProject, XSharp.__Usual._NIL, null);
			oOccurrence.AgreementId = nAgreementId;
			// Starts at 4, the same default status that AgreementOccurrences uses before its
			// checks.
			oOccurrence.StatusIndex = 4;
			return oOccurrence;
		}

		public virtual bool CreateIndividuals(LevelItem oLI)
		{
			SQLQuery oQuery;

			// Dispatches to a database function by level type. AdditionOrder is tested before
			// Order: GetConsignationOrderEquipment receives AdditionOrder values through an Order
			// parameter, so an AdditionOrder would also pass the Order test if the order were
			// swapped.
			if (oLI is Agreement)
			{
				Agreement oAgreement = (Agreement)oLI;
				oQuery = new SQLQuery(
					"SELECT create_agreement_individuals(?,?,?)",
					new __Array { nID, oAgreement.ID, oAgreement.TenderId });
			}
			else if (oLI is AdditionOrder)
			{
				AdditionOrder oOrder = (AdditionOrder)oLI;
				oQuery = new SQLQuery(
					"SELECT create_addition_order_individuals(?,?,?,?)",
					new __Array { nID, oOrder.ID, oOrder.AgreementId, oOrder.TenderId });

			}
			else if (oLI is Order)
			{
				Order oOrder = (Order)oLI;
				oQuery = new SQLQuery(
					"SELECT create_order_individuals(?,?,?,?)",
					new __Array { nID, oOrder.ID, oOrder.AgreementId, oOrder.TenderId });
			}
			else
			{
				// Any other level type is logged and reported as failure without running a query.
				Functions.DebugOutput("ERROR: unknown item: " + oLI.ToString());
				return false;
			}

			// The result is only whether the SELECT ran; the function's own return value is not
			// read.
			bool lSuccess = oQuery.Success;

			oQuery.Close();

			return lSuccess;
		}

		/// <summary>
		/// Delete lifetime costs
		/// </summary>
		public virtual bool DeleteLifetimeCosts(params __Usual[] aParams)
		{
			SQLQuery oQuery;

			// Removes every lifetime cost row for this article in one statement. It returns false
			// only if that statement fails.
			oQuery = new SQLQuery(
			@"DELETE from article_lifetime_cost WHERE offered_article_id=?",
			new __Array { nID },
			false);

			if (! oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			oQuery.Close();
			return true;
		}

		public virtual __Array GetConsignationOrderEquipment(Order oOrder)
		{
			string cSql = "";
			SQLQuery oQuery;
			ConsignationOrderEquipment oEquipment;
			ConsignationManager oCManager = (ConsignationManager)this.oProject.ConsignationManager;
			__Array aResult = new __Array();
			// The ConsignationManager supplies the base SELECT, with a separate one for addition
			// orders. Both must accept the WHERE appended below and expose the alias ai used in
			// the ORDER BY.
			if (IsInstanceOfUsual(oOrder, "AdditionOrder"))
			{
				cSql = oCManager.EquipmentAdditionOrderQuery;
			}
			else
			{
				cSql = oCManager.EquipmentOrderQuery;
			}

			cSql = cSql + @"WHERE order_id=? AND agreement_id=? AND offered_article_id=?
                    ORDER BY room_func_no, article_func_no, ai.no ";

			// The agreement ID comes through oOrder.Agreement, so that object must be set on the
			// order.
			oQuery = new SQLQuery(cSql, new __Array { oOrder.ID, oOrder.Agreement.ID, nID });
			if (! oQuery.Success)
			{
				oQuery.Close();
				return aResult;
			}

			Room oRoom;

			while (! oQuery.EOF)
			{
				// The room ID is read from room_id here, not id, to match the manager's query
				// columns.
				oRoom = new Room((int)oQuery.FieldGetByName("room_id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));
				oRoom.Description = Functions.FromDBToString(oQuery.FieldGetByName("description"));

				oEquipment = new ConsignationOrderEquipment(this, oRoom, this.oProject, oQuery);
				oEquipment.Order = oOrder;
				aResult.Add(oEquipment);
				oQuery.Skip(1);
			}

			oQuery.Close();
			return aResult;
		}

		public virtual __Float GetEvaluationMatrixValue(string cName)
		{
			// Returns 0 both when the matrix was never loaded and when the criterion is missing. A
			// caller cannot tell those cases from a real value of 0.
			if (Empty(aEvaluationMatrix))
			{
				Functions.DebugOutput("ERROR: empty matrix");
				return 0;
			}

			// A 1-based position, where 0 means not found. The loop converts it back to a 0-based
			// array index on access.
			uint nElement = 0;
			for (int nIndex = 1; nIndex <= (int)ALen(this.aEvaluationMatrix); nIndex++)
			{
				if (IVarGet(__Usual.ToObject(this.aEvaluationMatrix[nIndex - 1]), "Name") == (__Usual)cName)
				{
					nElement = (uint)nIndex;
					break;
				}
			}

			if (nElement == 0)
			{
				Functions.DebugOutput("ERROR: Unable to find record for criteria: ", cName);
				return 0;
			}

			return ((EvaluationMatrixRecord)__Usual.ToObject(this.aEvaluationMatrix[(int)nElement - 1])).Value;
		}

		public override __Array GetFiles(params __Usual[] aParams)
		{
			SQLQuery oQuery;
			__Array aFiles;
			FileRecord oFR;
			var oFSM = oProject.FileServiceManager;

			aFiles = new __Array();

			// The first part always lists this offered article's own files. Its one parameter is
			// nID.
			string sSQL = @"(SELECT *, false as inherit FROM offered_article_file JOIN offered_article_file_map
			USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE offered_article_id = ?
			ORDER BY document_name)
			";
			__Array aSQLParams = new __Array { nID };

			// With an article, two more sets are added: files attached directly to the article,
			// and files of its parent articles through article_children, flagged inherit = true.
			// Inherited rows are ordered first within that part.
			if (!Empty(nArticleId))
			{
				sSQL = sSQL + @" UNION ALL ((SELECT *, false as inherit FROM article_file 
				JOIN article_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) 
				WHERE article_id = ? ORDER BY document_name) UNION ";
				sSQL = sSQL + @"(SELECT *, true as inherit FROM article_file 
				JOIN article_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username)
				WHERE article_id IN (SELECT parent_id FROM article_children WHERE child_id=?))";
				sSQL = sSQL + @" ORDER BY inherit DESC)";

				// The article ID is added twice, once for each of the two article-file SELECTs,
				// after nID, following the placeholder order.
				aSQLParams.Add(nArticleId);
				aSQLParams.Add(nArticleId);
			}

			oQuery = new SQLQuery(sSQL, aSQLParams, false);

			if (! oQuery.Success)
			{
				oQuery.Close();
				// This method returns null on failure, unlike the other list methods, so callers
				// must check for it.
				return null;
			}

			while (! oQuery.EOF)
			{
				// Rows belonging to this offered article become editable OfferedArticleFile
				// records. All other rows are article files.
				if (oQuery.FieldGetByName("offered_article_id") == nID)
				{
					oFR = new OfferedArticleFile(oQuery.FieldGetByName("fileid"), this, oProject);
				}
				else
				{
					// Article-level files are marked read-only and given overlay icon 2, so they
					// cannot be edited from the offered article. The inherit flag is passed
					// through.
					oFR = new ArticleFile(oQuery.FieldGetByName("fileid"), new Article(nArticleId, oProject, null, false), oProject,
						oQuery.FieldGetByName("inherit"));
					oFR.ReadOnly = true;
					oFR.OverlayIconIndex = 2;
				}
				oFR.Load(oQuery);
				oFR.FileServiceManager = oFSM;
				aFiles.Add(oFR);
				oQuery.Skip(1);
			}

			oQuery.Close();
			return aFiles;
		}

		public virtual __Array GetLifetimeCosts(params __Usual[] aParams)
		{
			int nOldYear = 0;
			__Array aResult = new __Array();

			SQLQuery oQuery;

			// The inner join with lifetimecost_category drops cost types that have no category.
			// Ordering by year keeps each year's rows together for the grouping below.
			oQuery = new SQLQuery(
			@"SELECT offered_article_id, type, year, price FROM article_lifetime_cost 
            JOIN lifetimecost_category ON (type=name) WHERE offered_article_id=? ORDER BY year, no",
			new __Array { nID },
			false);

			if (! oQuery.Success)
			{
				oQuery.Close();
				return aResult;
			}

			int nYear;
			LifetimeCostYear oLifetimeCostYear = null;
			LifetimeCost oLifetimeCost;

			while (! oQuery.EOF)
			{
				nYear = (int)oQuery.FieldGetByName("year");
				// Starts a new year group on each change of year and stores the previous group
				// first. For example, rows for years 2, 2 and 5 give two LifetimeCostYear objects,
				// one with two costs and one with one cost.
				if (nYear != nOldYear)
				{
					if (!Empty(oLifetimeCostYear))
					{
						aResult.Add(oLifetimeCostYear);
					}
					nOldYear = nYear;
					oLifetimeCostYear = new LifetimeCostYear(nYear, oProject);
				}

				oLifetimeCost = new LifetimeCost((int)oQuery.FieldGetByName("offered_article_id"), oProject);
				oLifetimeCost.Load(oQuery);

				// Safe to dereference here, because the first row always differs from the starting
				// year 0 and therefore creates a group.
				oLifetimeCostYear.AddCost(oLifetimeCost);

				oQuery.Skip(1);
			}

			oQuery.Close();

			// add last year

			if (!Empty(oLifetimeCostYear))
			{
				// The loop stores a group only when the next year begins, so the final group is
				// added here.
				aResult.Add(oLifetimeCostYear);
			}

			return aResult;
		}

		public virtual __Array GetPriceCorrections(params __Usual[] aParams)
		{
			SQLQuery oQuery;
			PriceCorrection oPriceCorrection;
			__Array aResult = new __Array();

			// Loads every correction for this article, in whatever order the database returns
			// them.
			oQuery = new SQLQuery(
				@"SELECT * FROM price_correction WHERE offered_article_id=?",
				new __Array { ID },
				false);

			if (! oQuery.Success)
			{
				oQuery.Close();
				return new __Array();
			}

			while (! oQuery.EOF)
			{
				oPriceCorrection = new PriceCorrection(this, (int)oQuery.FieldGetByName("id"), oProject);
				oPriceCorrection.Load(oQuery);
				aResult.Add(oPriceCorrection);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		public virtual __Array GetSubComponents(params __Usual[] aParams)
		{
			SQLQuery oQuery;
			PartOfOfferedArticle oOfferedArticle;
			__Array aResult = new __Array();

			// Selects rows whose part_of is this article. It uses Load's column aliases but leaves
			// out supplier_name and the tender article columns.
			oQuery = new SQLQuery(
				@"SELECT oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, 
					oa.price as oa_price, oa.currency,
					oa.article_no as article_no, oa.article_name,   
					oa.article_model, oa.fabricate, 
					oa.comment AS offered_comment, oa.evaluation,   
					oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, 
					a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no,
					evaluation_sum(oa.offered_article_id) AS evaluation_sum,
					m.name as manufacturer_name, 
					offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, 
					value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, 
					present_value(oa.offered_article_id) AS present_value 
				FROM offered_article oa 
				LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id)
				LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id)
				LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id)
				WHERE oa.part_of=?
						",
				new __Array { ID },
				false);

			if (! oQuery.Success)
			{
				oQuery.Close();
				return new __Array();
			}

			while (! oQuery.EOF)
			{
				// Each sub-component shares this object's offer and tender article and receives
				// this ID as its parent.
				oOfferedArticle = new PartOfOfferedArticle(Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id")), this.oProject, this.oOffer, this.oTenderArticle, this.nID);
				oOfferedArticle.Load(oQuery);
				aResult.Add(oOfferedArticle);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		public virtual __Array Individuals(LevelItem oLI)
		{
			SQLQuery oQuery;
			ArticleIndividual oArticleIndividual;
			__Array aArticleIndividuals = new __Array();

			// Each level type needs its own join path to article_individual. As in
			// CreateIndividuals, AdditionOrder is checked before Order.
			if (oLI is Agreement)
			{
				string cSql = @"SELECT r.id, r.name, r.room_func_no, r.arcitect_no, 
						ai.*, ao.agreement_id, po.quantity_id, article_func_no||'.'||ai.no as article_individual_no, ai.no as ai_no, 
						ooc.order_id as ooc_order, aoc.order_id as aoc_order
						FROM article_individual ai, agreement_occurrence ao, room r, purchase_occurrence po
						LEFT JOIN article USING (article_id)
						LEFT JOIN order_occurrence ooc USING (occurrence_id)
						LEFT JOIN addition_order_occurrence aoc USING (occurrence_id) 
						WHERE ao.offered_article_id=? AND ao.agreement_id=? AND ao.tender_id=? AND ai.occurrence_id=po.occurrence_id AND ai.occurrence_id=ao.occurrence_id 
						AND ao.room_id = r.id
					ORDER BY article_individual_no";

				// Parameter order is this article, the agreement, then the tender.
				oQuery = new SQLQuery(cSql, new __Array { nID, oLI.ID, nTenderId });
			}
			else if (oLI is AdditionOrder)
			{
				string cSql = @"SELECT r.id, r.name, r.room_func_no, r.arcitect_no, 
						ai.*, po.quantity_id, article_func_no||'.'||ai.no as article_individual_no, ai.no as ai_no,
						aoc.order_id as aoc_order
						FROM article_individual ai, addition_order_occurrence aoc, room r, purchase_occurrence po 
						LEFT JOIN article USING (article_id)
						WHERE aoc.offered_article_id=? AND aoc.tender_id=? AND aoc.order_id=? 
						AND ai.occurrence_id=po.occurrence_id AND aoc.occurrence_id=ai.occurrence_id
						AND aoc.room_id = r.id
						ORDER BY article_individual_no ";

				// Parameter order here is this article, the tender, then the addition order,
				// matching this WHERE clause rather than the agreement one.
				oQuery = new SQLQuery(cSql, new __Array { nID, nTenderId, oLI.ID });
			}
			else if (oLI is Order)
			{
				Order oOrder = (Order)oLI;
				string cSql = @"SELECT r.id, r.name, r.room_func_no, r.arcitect_no, 
						ai.*, ao.agreement_id, po.quantity_id, article_func_no||'.'||ai.no as article_individual_no, ai.no as ai_no,
						ooc.order_id as ooc_order
						FROM article_individual ai
						JOIN purchase_occurrence po USING (occurrence_id)
						JOIN agreement_occurrence ao USING (occurrence_id) 
						JOIN order_occurrence ooc USING (occurrence_id)
						JOIN room r ON ao.room_id = r.id
						LEFT JOIN article USING (article_id)
						WHERE ao.offered_article_id=? AND ao.agreement_id=? AND ao.tender_id=? AND ooc.order_id=? 
						ORDER BY article_individual_no";

				// Filters through the agreement occurrence for this article, then through the
				// order occurrence for the specific order.
				oQuery = new SQLQuery(cSql, new __Array { nID, oOrder.AgreementId, nTenderId, oLI.ID });
			}
			else
			{
				// An unknown level type returns an empty array without logging, unlike
				// CreateIndividuals and RemoveIndividuals.
				return aArticleIndividuals;
			}

			if (! oQuery.Success)
			{
				oQuery.Close();
				return aArticleIndividuals;
			}

			while (! oQuery.EOF)
			{
				Room oRoom = new Room((int)oQuery.FieldGetByName("id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));

				oArticleIndividual = new ArticleIndividual(this, oRoom, this.oProject, oQuery);
				oArticleIndividual.Load(oQuery);
				aArticleIndividuals.Add(oArticleIndividual);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aArticleIndividuals;
		}

		public OfferedArticle(int nId, Project oProject, Offer oOffer, Article oTenderArticle)
			: base(nId, oProject)
		{
			// Either argument may be empty. Without a tender article, nArticleId stays 0; without
			// an offer, the supplier and tender IDs stay 0 and Offer is null.
			if (!Empty(oTenderArticle))
			{
				nArticleId = oTenderArticle.ID;
				this.oTenderArticle = oTenderArticle;
			}
			// Every new instance starts with icon index 3, set through the write-only StatusIndex.
			StatusIndex = 3;
			if (!Empty(oOffer))
			{
				Offer o = oOffer;
				nSupplierId = o.SupplierID;
				nTenderId = o.TenderID;
				this.oOffer = o;
			}
		}

		public override bool Load(SQLQuery oQuery)
		{
			// if optional oQuery is NIL, do lazy query

			bool GetItemData = false;

			if (Empty(oQuery))
			{
				GetItemData = true;
				// Same column aliases as the Alternatives and GetSubComponents queries, plus
				// supplier_name through an inner join on supplier. A row whose supplier is missing
				// therefore returns nothing.
				string myQuery = @"SELECT s.name as supplier_name, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, 
						oa.price as oa_price, oa.currency,
						oa.article_no as article_no, oa.article_name,   
						oa.article_model, oa.fabricate, 
						oa.comment AS offered_comment, oa.evaluation,   
						oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, 
						a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no,	
						evaluation_sum(oa.offered_article_id) AS evaluation_sum,
						m.name as manufacturer_name, 
						offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, 
						value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, 
						present_value(oa.offered_article_id) AS present_value 
					FROM offered_article oa 
					JOIN supplier s USING (supplier_id) 
					LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id)
					LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id)
					LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id)
					WHERE oa.offered_article_id=?";

				oQuery = new SQLQuery(myQuery, new __Array { nID }, false);
				// The lazy query is closed on this failure path too.
				if (!(oQuery.Success))
				{
					Functions.DebugOutput("Error - unable to load offered article using lazy load");
					oQuery.Close();
					return false;
				}
			}

			// Only the row the query is currently on is read. A caller-supplied query is left open
			// at that position so the caller can Skip it.
			nPrice = Functions.FromDBToFloat(oQuery.FieldGetByName("oa_price"));
			cCurrency = Functions.FromDBToString(oQuery.FieldGetByName("currency"));
			cModelNo = Functions.FromDBToString(oQuery.FieldGetByName("article_no"));
			cName = Functions.FromDBToString(oQuery.FieldGetByName("article_name"));
			cModelName = Functions.FromDBToString(oQuery.FieldGetByName("article_model"));
			cFabricate = Functions.FromDBToString(oQuery.FieldGetByName("fabricate"));
			cComment = Functions.FromDBToString(oQuery.FieldGetByName("offered_comment"));
			cEvaluation = Functions.FromDBToString(oQuery.FieldGetByName("evaluation"));
			cAlternativeToNo = Functions.FromDBToString(oQuery.FieldGetByName("alternative_no"));
			// FromDBToInt is expected to turn a NULL alternative_to into 0, which Alternatives and
			// SubComponents treat as "original offer".
			nAlternativeToId = Functions.FromDBToInt(oQuery.FieldGetByName("alternative_to"));
			nEvaluationSum = Functions.FromDBToFloat(oQuery.FieldGetByName("evaluation_sum"));
			this.nPartOf = Functions.FromDBToInt(oQuery.FieldGetByName("part_of"));
			this.cPartOfArticleNo = Functions.FromDBToString(oQuery.FieldGetByName("part_of_func_no"));

			this.cStatus = Functions.FromDBToString(oQuery.FieldGetByName("oa_status"));
			this.nManufacturerId = Functions.FromDBToInt(oQuery.FieldGetByName("manufacturer_id"));
			this.cManufacturerName = Functions.FromDBToString(oQuery.FieldGetByName("manufacturer_name"));

			// Reads the three database-computed price values from the same row, so they match the
			// price and currency just loaded.
			_LoadPrices(oQuery);

			// Only the lazily opened query has supplier_name. That query is owned here and closed
			// here; a caller's query is never closed by Load.
			if (GetItemData)
			{
				cSupplierName = Functions.FromDBToString(oQuery.FieldGetByName("supplier_name"));
				oQuery.Close();
			}

			return true;
		}

		public virtual void LoadEvaluationMatrixValues(SQLQuery oQuery)
		{
			// A null or empty query leaves any existing matrix untouched.
			if (Empty(oQuery))
			{
				return;
			}

			// Otherwise the matrix is replaced, and becomes empty if the current row belongs to
			// another article.
			aEvaluationMatrix = new __Array();
			EvaluationMatrixRecord oMatrixRecord;

			// Consumes only the consecutive rows for this article and stops on the first row for
			// another one. The caller's query must be sorted by offered_article_id and positioned
			// at this article, and is left open at the next article's rows for reuse.
			while (! oQuery.EOF && oQuery.FieldGetByName("offered_article_id") == nID)
			{
				oMatrixRecord = new EvaluationMatrixRecord(this, oQuery.FieldGetByName("criteria"),
					 Functions.FromDBToFloat(oQuery.FieldGetByName("weight")),
					 Functions.FromDBToFloat(oQuery.FieldGetByName("value")),
					 Functions.FromDBToString(oQuery.FieldGetByName("comment")),
					 oProject);

				aEvaluationMatrix.Add(oMatrixRecord);
				oQuery.Skip(1);
			}
		}

		public override FileRecord NewFile(params __Usual[] aParams)
		{
			var oFSM = oProject.FileServiceManager;
			// Returns an unsaved file record with ID 0, already wired to the project's file
			// service.
			OfferedArticleFile oFR = new OfferedArticleFile(0, this, oProject);
			oFR.FileServiceManager = oFSM;
			return oFR;
		}

		public virtual __Array OccurrencesInRoom(int nTenderGroupID)
		{
			__Array aResult = new __Array();

			// purchase_occurrence is called in 'tender-group' mode. The DISTINCT subquery on
			// offered_article gives a non-NULL oa_id whenever any offer exists for the
			// occurrence's article in its tender.
			var cSql = @"
			SELECT r.id as room_id, r.name, r.room_func_no, r.arcitect_no, ps.gross_quantity, ps.net_quantity, 
				ps.existing_quantity, ps.planned_priority, ps.owner, ps.equipment_list_type_id, 
				oa.article_id AS oa_id, ps.id as ps_id, ps.*, a.responsibility, tender.locked as tender_lock,
				ret.type AS equipment_type_code, occ.category_id AS equipment_list_category_id, 
				occ.article_sub_category_id as article_sub_category_id,
				occ.classification_number as occ_classification_number
			FROM purchase_occurrence('tender-group',?,?) ps 
			JOIN room r ON (r.id=ps.room_id) 
			LEFT JOIN article a USING (article_id)
			LEFT JOIN room_equipment_type ret ON (r.id=ret.room_id AND ps.equipment_list_type_id=ret.equipment_list_type_id) 
			LEFT JOIN occurrence occ ON (occ.occurrence_id = ps.id)
			LEFT JOIN tender ON ps.tender_id=tender.tender_id
			LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) as oa ON (ps.article_id=oa.article_id AND oa.tender_id=ps.tender_id)

			WHERE ps.offered_article_id = ?
			ORDER BY r.room_func_no 
			";


			// Parameter order is tender group, project number, then this article for the WHERE
			// clause.
			SQLQuery oQuery = new SQLQuery(cSql, new __Array { nTenderGroupID, oProject.Number, nID });
			if (!oQuery.Success)
			{
				oQuery.Close();
				return new __Array();
			}

			RoomArticleOccurrence oOccurrence;
			Room oRoom;

			while (!oQuery.EOF)
			{
				oRoom = new Room((int)oQuery.FieldGetByName("room_id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				oOccurrence = new RoomArticleOccurrence(this,
					oRoom,
					oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id")), oProject);
				oOccurrence.Load(oQuery);

				// An occurrence loaded with status 2 is raised to 3 when some offer exists for its
				// article in that tender.
				if (oOccurrence.StatusIndex == 2 && oQuery.FieldGetByName("oa_id") != __Usual._NIL)
				{
					oOccurrence.StatusIndex = 3;
				}

				aResult.Add(oOccurrence);

				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		public virtual __Array OrderOccurrences(int nOrderId, int nAgreementID)
		{
			SQLQuery oQuery;
			OrderOccurrence oOrderOccurrence;
			Room oRoom;
			string cSql;
			__Array aResult = new __Array();

			// The agreement quantity is the base plus the option quantity, for example 4 + 1 = 5.
			// The equipment list type comes from the room quantity, or else from the standard room
			// quantity.
			cSql = @"SELECT r.id, r.name, r.description, r.room_func_no, r.arcitect_no, r.user_room_no, 
						ooa.occurrence_id AS occurrence_id, ooa.quantity, 
						ao.quantity+ao.quantity_option AS agreement_quantity, 
						COALESCE(arq.equipment_list_type_id, asrq.equipment_list_type_id) AS equipment_list_type_id,
						p.quantity_id AS quantity_id, ao.agreement_id, ooa.order_id, ooa.owner,
						count(*) as order_count, count(ce.occurrence_id) as received_count, sum(ce.quantity) as received_quantity
						FROM order_occurrence ooa 
						LEFT JOIN article_individual ai ON (ooa.occurrence_id=ai.occurrence_id)
						LEFT JOIN consignation_equipment ce ON (
							(ce.occurrence_id=ooa.occurrence_id AND ai.individual_id IS NULL ) 
							OR (ce.occurrence_id=ooa.occurrence_id AND ai.individual_id=ce.individual_id)),
						purchase_occurrence p
						LEFT JOIN article_room_quantity arq ON p.quantity_id = arq.quantity_id
						LEFT JOIN article_std_room_quantity asrq ON p.quantity_id = asrq.quantity_id,
						agreement_occurrence ao, room r 
						WHERE ooa.order_id=? AND ooa.agreement_id=? AND ooa.tender_id=? AND ao.offered_article_id=? 
						AND ooa.room_id = r.id 
						AND p.occurrence_id=ooa.occurrence_id AND ao.occurrence_id=ooa.occurrence_id
						GROUP BY r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, 
						ooa.occurrence_id, ooa.quantity, ao.quantity,ao.quantity_option, p.quantity_id, 
						ao.agreement_id, ooa.order_id, ooa.owner, arq.equipment_list_type_id, asrq.equipment_list_type_id
						ORDER BY r.room_func_no";

			oQuery = new SQLQuery(cSql, new __Array { nOrderId, nAgreementID, nTenderId, nID });
			if (! (oQuery.Success))
			{
				oQuery.Close();
				return aResult;
			}

			while (! (oQuery.EOF))
			{
				oRoom = new Room((int)oQuery.FieldGetByName("id"), this.oProject, oQuery, false);
				oRoom.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oRoom.Description = Functions.FromDBToString(oQuery.FieldGetByName("description"));
				oRoom.RoomFunctionNumber = Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
				oRoom.ArcitectNumber = Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
				oRoom.UserRoomNumber = Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));

				oOrderOccurrence = new OrderOccurrence(this, oRoom, this.oProject, oQuery, oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id")));
				oOrderOccurrence.Quantity = Functions.FromDBToInt(oQuery.FieldGetByName("quantity"));
				// Unlike AdditionOrderOccurrences, the agreement quantity is filled in here, and
				// the no-receipt status is 5 instead of 6.
				oOrderOccurrence.QuantityInAgreement = Functions.FromDBToInt(oQuery.FieldGetByName("agreement_quantity"));
				oOrderOccurrence.QuantityInConsignation = Functions.FromDBToInt(oQuery.FieldGetByName("received_quantity"));
				// Uses the same received-count comparison as AdditionOrderOccurrences: all matched
				// gives 10, some matched gives 11.
				if (Functions.FromDBToInt(oQuery.FieldGetByName("order_count")) == Functions.FromDBToInt(oQuery.FieldGetByName("received_count")))
				{
					oOrderOccurrence.StatusIndex = 10;
				}
				else if (Functions.FromDBToInt(oQuery.FieldGetByName("received_count")) > 0)
				{
					oOrderOccurrence.StatusIndex = 11;
				}
				else
				{
					oOrderOccurrence.StatusIndex = 5;
				}

				oOrderOccurrence.Owner = Functions.FromDBToString(oQuery.FieldGetByName("owner"));
				aResult.Add(oOrderOccurrence);
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aResult;
		}

		public virtual bool RemoveIndividuals(LevelItem oLI)
		{
			bool lSuccess;

			string cSql = "";
			string cSqlWhere = "";

			// Runs remove_individuals_for_occurrence once for each occurrence row matched in the
			// table chosen below. Success only means the SELECT ran.
			cSql = @"SELECT remove_individuals_for_occurrence(occurrence_id) FROM ";
			cSqlWhere = @" WHERE offered_article_id=? AND agreement_id = ? AND tender_id = ? ";

			__Array aParams;

			if (oLI is Agreement)
			{
				Agreement oAgreement = (Agreement)oLI;
				cSql = cSql + @" agreement_occurrence " + cSqlWhere;
				aParams = new __Array { nID, oAgreement.ID, oAgreement.TenderId };
			}
			else if (oLI is AdditionOrder)
			{
				AdditionOrder oOrder = (AdditionOrder)oLI;
				// The shared WHERE clause filters on agreement and tender, so for addition orders
				// the agreement ID goes second, not the order's own ID.
				cSql = cSql + @" addition_order_occurrence " + cSqlWhere + " AND order_id =? ";
				aParams = new __Array { nID, oOrder.AgreementId, oOrder.TenderId, oOrder.ID };
			}
			else if (oLI is Order)
			{
				Order oOrder = (Order)oLI;
				// Order occurrences are reached through agreement_occurrence, so this branch
				// writes its own WHERE clause. It uses ao.offered_article_id and does not use the
				// shared WHERE text.
				cSql = cSql + @" order_occurrence oo JOIN agreement_occurrence ao USING (occurrence_id) WHERE ao.offered_article_id=? AND oo.agreement_id = ? AND oo.tender_id = ? "
									+ " AND order_id =? ";
				aParams = new __Array { nID, oOrder.AgreementId, oOrder.TenderId, oOrder.ID };
			}
			else
			{
				Functions.DebugOutput("ERROR: unknown item: " + oLI.ToString());
				return false;
			}

			SQLQuery oQuery = new SQLQuery(cSql, aParams, false);

			lSuccess = oQuery.Success;

			oQuery.Close();

			return lSuccess;
		}

		public override bool Save()
		{
			SQLQuery oQuery;
			__Array aParam;
			string cAppDataDefaultCurrency = "";

			// Read on every save. Rows with an empty currency get it written in both the INSERT
			// and the UPDATE.
			cAppDataDefaultCurrency = this.oProject.AppData.GetPreferenceValue("default-currency");

			if (lNew)
			{
				// A new row cannot be saved without this preference, even if cCurrency itself is
				// already set.
				if (Empty(cAppDataDefaultCurrency))
				{
					new ErrorBox(__Usual._NIL, "No default currency. Set preference with key 'default-currency' in preference table.").Show();
					return false;
				}

				// The ID is taken from the sequence before the INSERT, so nID is known to the
				// object. AddAlternative needs it for its count query.
				oQuery = new SQLQuery(
					"SELECT nextval(?)",
					new __Array { "offered_article_offered_article_id_seq" });
				if (! oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				nID = Functions.FromDBToInt(oQuery.FieldGet(1));
				oQuery.Close();

				// There are 17 values in column order. The flag array in the SQLQuery call below
				// must have one entry per value, in the same position.
				aParam = new __Array {
									nID, nSupplierId, nTenderId, nArticleId, nPrice,Empty(cCurrency)?cAppDataDefaultCurrency:cCurrency,cModelNo, cName,
									cModelName, cFabricate, cComment, cEvaluation, nPartOf, nAlternativeToId, cAlternativeToNo, cStatus, nManufacturerId
								};

				// Supplier, tender, article and part_of are written only here; the UPDATE branch
				// never changes them.
				oQuery = new SQLQuery(
					@"INSERT INTO offered_article(offered_article_id, supplier_id, tender_id, article_id, price, currency,
						    article_no, article_name, article_model, fabricate, comment, evaluation, part_of, alternative_to,  alternative_no,
							oa_status, manufacturer_id)
			VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
					aParam,
					new __Array { false, false, false, true, false, false, true, true, true, true, true, true, true, true, true, true, true }
					);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				// Cleared only after a successful INSERT. lHasChanged and lUpdatePrices stay as
				// they were, so a later Save updates the row.
				lNew = false;
				oQuery.Close();
			}
			else if (IsDeleted)
			{
				// Checked only when the row is not new. After a successful delete, the object's
				// flags are left unchanged.
				oQuery = new SQLQuery("DELETE FROM offered_article WHERE offered_article_id =?", new __Array { nID }, false);
				if (! oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
			}
			else if (lHasChanged)
			{
				// There are 13 values in SET order, with the ID last for the WHERE clause. The
				// flag array below has 13 entries matching them.
				aParam = new __Array {nPrice, Empty(cCurrency)?cAppDataDefaultCurrency:cCurrency,
												cModelNo, cName, cModelName, cFabricate, cComment, cEvaluation,nAlternativeToId, cAlternativeToNo,
												cStatus, nManufacturerId, nID};

				oQuery = new SQLQuery(
					@"UPDATE offered_article SET price = ?, currency = ?, article_no=?, article_name = ?, article_model = ?, fabricate = ?, comment =  ? , evaluation = ?,
					alternative_to=?, alternative_no=?, oa_status=?, manufacturer_id=? WHERE offered_article_id = ?",
					aParam,
					new __Array { false, false, true, true, true, true, true, true, true, true, true, true, false }
					);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();

				// Reloads the converted price, corrections and present value only after the UPDATE
				// succeeded, so the database functions see the new price and currency.
				if (this.lUpdatePrices)
				{
					UpdatePrices();
					lUpdatePrices = false;
				}

				// Cleared only after a successful UPDATE, so a failed save can be retried with the
				// same changes.
				lHasChanged = false;
			}
			return true;
		}

		public virtual void UpdatePrices(params __Usual[] aParams)
		{
			SQLQuery oQuery;

			// Computes the same three values as Load's query for just this row, using the aliases
			// that _LoadPrices expects.
			oQuery = new SQLQuery(
				@"SELECT  offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, 
				value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, 
				present_value(oa.offered_article_id) AS present_value FROM offered_article oa WHERE oa.offered_article_id=?
					",
			new __Array { nID },
			false);

			// On failure, the previously cached price figures are kept.
			if (! oQuery.Success)
			{
				oQuery.Close();
				return;
			}

			_LoadPrices(oQuery);

			oQuery.Close();
		}
	}
}
