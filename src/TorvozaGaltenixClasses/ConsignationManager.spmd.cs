/*
 * Builds and hands out the SQL that lists consignation equipment, that is, the occurrences and
 * individuals ordered and what was received of them, and turns query rows into equipment objects.
 * The constructor assembles every query text from shared fragments. Each query comes in an order
 * form and an addition-order form that differ only in the FROM part and the offered-article join.
 * Properties expose the texts, some with a grouping tail appended. GetEquipmentWithFilter runs the
 * search query for a filter, and BuildAccumulated converts the rows of an accumulated query the
 * caller has run. Status option lists are read from their tables on first use and cached in
 * fields.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class ConsignationManager : OldManager
	{
		public ConsignationManager(Project oProject) : base(oProject)
		{
			// The four maps start empty here and are read through the Tenders, Agreements, Orders
			// and Suppliers properties; GetEquipmentWithFilter looks orders up with their id as a
			// uint key.
			oTenders = new HashMap();
			oAgreements = new HashMap();
			oOrders = new HashMap();
			oSuppliers = new HashMap();

			// One row an individual of an order's (addition order's) occurrence, or the occurrence
			// itself when it has none, with what was received of it (consignation_equipment).
			// Readers append "WHERE order_id=? AND agreement_id=? AND offered_article_id=?" and
			// order by room_func_no, article_func_no and ai.no.
			_cEquipmentSelectPart = "SELECT ce.id, ce.received, ce.received_by, ce.quantity, ce.comment, ce.followup, ce.followup_by, ce.followup_deadline, ce.status, " +
				"CASE WHEN ai.individual_id IS NULL THEN oc.quantity ELSE 1 END AS ordered_quantity, COALESCE(ai.owner, oc.owner) AS owner, " +
				"oc.occurrence_id, po.quantity_id, order_id, agreement_id, offered_article_id, a.bim_id, a.article_func_no, a.name AS planned_article_name, " +
				"r.id AS room_id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, r.description, " +
				"ai.individual_id, ai.no AS ai_no, ai.barcode, ai.note, a.article_func_no||'.'||ai.no AS article_individual_no, ai.alt_id, ai.serial_no ";
			// The order variants join agreement_occurrence ao, which _cEquipmentOrderJoinPart
			// reads the offered article from; addition-order occurrences carry offered_article_id
			// on oc itself.
			_cEquipmentOrderFromPart = "FROM order_occurrence oc JOIN agreement_occurrence ao USING (occurrence_id, agreement_id, tender_id) ";
			_cEquipmentAdditionOrderFromPart = "FROM addition_order_occurrence oc ";
			// The consignation_equipment join uses IS NOT DISTINCT FROM so that an occurrence
			// without individuals, with individual_id NULL on both sides, still matches its
			// received row, while each individual matches only its own row.
			_cEquipmentFromPart = "JOIN purchase_occurrence po USING (occurrence_id) JOIN room r ON r.id = oc.room_id LEFT JOIN article a ON a.article_id = po.article_id " +
				"LEFT JOIN article_individual ai USING (occurrence_id) " +
				"LEFT JOIN consignation_equipment ce ON ce.occurrence_id = oc.occurrence_id AND ce.individual_id IS NOT DISTINCT FROM ai.individual_id ";
			cEquipmentOrderQuery = _cEquipmentSelectPart + _cEquipmentOrderFromPart + _cEquipmentFromPart;
			cEquipmentAdditionOrderQuery = _cEquipmentSelectPart + _cEquipmentAdditionOrderFromPart + _cEquipmentFromPart;

			// The same rows for the equipment search (GetEquipmentWithFilter), with the order,
			// agreement and supplier the filter's conditions name (o, a, s; the article is art).
			_cEquipmentSearchSelectPart = "SELECT ce.id, ce.received, ce.received_by, ce.quantity, ce.comment, ce.followup, ce.followup_by, ce.followup_deadline, ce.status, " +
				"CASE WHEN ai.individual_id IS NULL THEN oc.quantity ELSE 1 END AS ordered_quantity, COALESCE(ai.owner, oc.owner) AS owner, " +
				"oc.occurrence_id, po.quantity_id, oc.order_id, oc.agreement_id, oa.offered_article_id, po.article_id, art.bim_id, art.article_func_no, art.name AS planned_article_name, " +
				"r.id AS room_id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, r.description, " +
				"ai.individual_id, ai.no AS ai_no, ai.barcode, ai.note, art.article_func_no||'.'||ai.no AS article_individual_no, ai.alt_id, ai.serial_no, " +
				"oa.price AS oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, " +
				"oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, pa.article_func_no AS part_of_func_no, oa.manufacturer_id, m.name AS manufacturer_name, " +
				"0 AS evaluation_sum, 0 AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, 0 AS present_value ";
			_cEquipmentSearchFromPart1 = "JOIN purchase_occurrence po USING (occurrence_id) JOIN room r ON r.id = oc.room_id LEFT JOIN article art ON art.article_id = po.article_id " +
				"LEFT JOIN supplier m ON m.supplier_id = oa.manufacturer_id LEFT JOIN offered_article poa ON poa.offered_article_id = oa.part_of LEFT JOIN article pa ON pa.article_id = poa.article_id " +
				"LEFT JOIN article_individual ai USING (occurrence_id) " +
				"LEFT JOIN consignation_equipment ce ON ce.occurrence_id = oc.occurrence_id AND ce.individual_id IS NOT DISTINCT FROM ai.individual_id ";
			_cEquipmentSearchFromPart2 = "JOIN tender_order o ON o.order_id = oc.order_id AND o.agreement_id = oc.agreement_id AND o.tender_id = oc.tender_id " +
				"JOIN agreement a ON a.agreement_id = oc.agreement_id LEFT JOIN supplier s ON s.supplier_id = a.supplier_id ";

			// One row an offered article of an order (addition order), its equipment summed
			// (BuildAccumulated, ConsignationOrderEquipmentAccumulated.Load): ordered and received
			// quantity, rows and received rows, any follow-up, and the status when all received
			// rows share one. The order id is the parameter; the single-article queries add
			// "AND oa.offered_article_id=?" before the grouping.
			_cEquipmentAccumulatedSelectPart1 = "SELECT oa.offered_article_id, po.article_id, a.article_func_no, a.bim_id, COALESCE(ta.name, a.name) AS name, " +
				"oa.article_no, oa.article_name, oa.article_model, oa.fabricate, m.name AS manufacturer_name, pa.article_func_no AS part_of_func_no, ";
			_cEquipmentAccumulatedSelectPart2 = "SUM(CASE WHEN ai.individual_id IS NULL THEN oc.quantity ELSE 1 END) AS quantity_ordered, COALESCE(SUM(ce.quantity), 0) AS quantity_received, " +
				"count(*) AS order_count, count(ce.id) AS received_count, ";
			_cEquipmentAccumulatedSelectPart3 = "COALESCE(bool_or(ce.followup), false) AS any_followup, CASE WHEN count(DISTINCT ce.status) = 1 THEN min(ce.status) END AS common_status ";
			_cEquipmentOrderJoinPart = "JOIN offered_article oa ON oa.offered_article_id = ao.offered_article_id ";
			_cEquipmentAdditionOrderJoinPart = "JOIN offered_article oa ON oa.offered_article_id = oc.offered_article_id ";
			// The search queries end after the joins so that GetEquipmentWithFilter can append its
			// WHERE to each side of a UNION ALL.
			cEquipmentOrderSearchQuery = _cEquipmentSearchSelectPart + _cEquipmentOrderFromPart + _cEquipmentOrderJoinPart + _cEquipmentSearchFromPart1 + _cEquipmentSearchFromPart2;
			cEquipmentAdditionOrderSearchQuery = _cEquipmentSearchSelectPart + _cEquipmentAdditionOrderFromPart + _cEquipmentAdditionOrderJoinPart + _cEquipmentSearchFromPart1 + _cEquipmentSearchFromPart2;
			// This tail already ends in WHERE oc.order_id=?, so extra conditions are appended with
			// AND, and the grouping part, which starts with a space, must come last.
			_cEquipmentAccumulatedFromPart = "JOIN purchase_occurrence po USING (occurrence_id) LEFT JOIN article a ON a.article_id = po.article_id " +
				"LEFT JOIN tender_article ta ON ta.tender_id = oc.tender_id AND ta.article_id = po.article_id LEFT JOIN supplier m ON m.supplier_id = oa.manufacturer_id " +
				"LEFT JOIN offered_article poa ON poa.offered_article_id = oa.part_of LEFT JOIN article pa ON pa.article_id = poa.article_id " +
				"LEFT JOIN article_individual ai USING (occurrence_id) " +
				"LEFT JOIN consignation_equipment ce ON ce.occurrence_id = oc.occurrence_id AND ce.individual_id IS NOT DISTINCT FROM ai.individual_id " +
				"WHERE oc.order_id=?";
			// The grouping is appended by the properties rather than stored in the query fields,
			// so that the single-article variants can put their condition before it.
			_cEquipmentAccumulatedGroupOrderPart = " GROUP BY oa.offered_article_id, po.article_id, a.article_func_no, a.bim_id, ta.name, a.name, m.name, pa.article_func_no ORDER BY a.article_func_no";
			cOrderEquipmentAccumulatedQuery = _cEquipmentAccumulatedSelectPart1 + _cEquipmentAccumulatedSelectPart2 + _cEquipmentAccumulatedSelectPart3 +
				_cEquipmentOrderFromPart + _cEquipmentOrderJoinPart + _cEquipmentAccumulatedFromPart;
			cAdditionOrderEquipmentAccumulatedQuery = _cEquipmentAccumulatedSelectPart1 + _cEquipmentAccumulatedSelectPart2 + _cEquipmentAccumulatedSelectPart3 +
				_cEquipmentAdditionOrderFromPart + _cEquipmentAdditionOrderJoinPart + _cEquipmentAccumulatedFromPart;
		}

		// Arrays
		protected __Array aConsignationEquipmentStatusOptions;
		/// <summary>
		/// Holds {type, statuses} pairs, filled by LoadConsignationOrderStatus in type position
		/// order.
		/// </summary>
		protected __Array aConsignationOrderStatusOptions;

		// Strings
		protected string cEquipmentOrderQuery;
		protected string cEquipmentAdditionOrderQuery;
		protected string cEquipmentOrderSearchQuery;
		protected string cEquipmentAdditionOrderSearchQuery;

		protected string _cEquipmentSelectPart;
		protected string _cEquipmentFromPart;
		protected string _cEquipmentSearchFromPart1;
		protected string _cEquipmentSearchFromPart2;
		protected string _cEquipmentSearchSelectPart;
		protected string _cEquipmentOrderFromPart;
		protected string _cEquipmentOrderJoinPart;
		protected string _cEquipmentAdditionOrderFromPart;
		protected string _cEquipmentAdditionOrderJoinPart;

		protected string cOrderEquipmentAccumulatedQuery;
		protected string cAdditionOrderEquipmentAccumulatedQuery;

		protected string _cEquipmentAccumulatedSelectPart1;
		protected string _cEquipmentAccumulatedSelectPart2;
		protected string _cEquipmentAccumulatedSelectPart3;
		protected string _cEquipmentAccumulatedFromPart;
		protected string _cEquipmentAccumulatedGroupOrderPart;

		// Hashmaps
		protected HashMap oTenders;
		protected HashMap oAgreements;
		protected HashMap oOrders;

		protected HashMap oSuppliers;

		// Actions
		public virtual __Array GetEquipmentWithFilter(ConsignationEquipmentFilter oFilter)
		{
			SQLQuery oQuery;
			__Array aEquipment = new __Array(new __Usual[0]);

			ConsignationOrderEquipment oConsignationOrderEquipment;
			Room oRoom;

			ConsignationManager oConsignationManager;

			// Orders and query texts are read from the project's ConsignationManager rather than
			// from this object's fields.
			oConsignationManager = (ConsignationManager)oProject.ConsignationManager;
			HashMap oOrders = oConsignationManager.Orders;

			string cOrderEquipmentQuery = oConsignationManager.EquipmentOrderSearchQuery;

			oFilter.Build();
			string cWhere = oFilter.GetQuery();
			string cWhereParams = "";

			// Only rows of locked orders are returned; the filter's condition, when there is one,
			// is bracketed so its ORs stay inside the AND.
			if (!Empty(cWhere))
			{
				cWhereParams += " WHERE o.locked IS TRUE AND (" + cWhere + ")";
			}
			else
			{
				cWhereParams += " WHERE o.locked IS TRUE";
			}

			// The same WHERE text is appended to both halves of the UNION ALL, so its parameters
			// are passed twice, once per half, and the ORDER BY sorts the combined rows.
			oQuery = new SQLQuery(cOrderEquipmentQuery + cWhereParams +
				" UNION ALL " +
				oConsignationManager.EquipmentAdditionOrderSearchQuery +
				cWhereParams +
				" ORDER BY article_func_no, room_func_no, article_individual_no ",
				Library_XSharp.Functions.ArrayMerge(oFilter.GetParams(), oFilter.GetParams()));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return aEquipment;
			}

			HashMap oOffered = new HashMap();

			while (!oQuery.EOF)
			{
				// A row whose order is missing from the map raises an error box and is left out of
				// the result instead of stopping the loop.
				if (!oOrders.ContainsKey((uint)Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("order_id"))))
				{
					new ErrorBox(__Usual._NIL, "ORDER NOT FOUND IN HASHMAP: " + AsString(oQuery.FieldGetByName("order_id"))).Show();
				}
				else
				{
					Order oOrder = (Order)__Usual.ToObject(oOrders.Get((uint)Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("order_id"))));
					OfferedArticle oOfferedArticle;

					// oOffered is checked by offered_article_id before a new offered article is
					// built from the row.
					if (oOffered.ContainsKey((uint)oQuery.FieldGetByName("offered_article_id")))
					{
						oOfferedArticle = (OfferedArticle)__Usual.ToObject(oOffered.Get((uint)oQuery.FieldGetByName("offered_article_id")));
					}
					else
					{
						// The tender article is built from the row and given the planned article's
						// name, function number and BIM id. It is then wrapped in an offered
						// article that loads the rest from the same row, and resetting HasChanged
						// keeps this loading from counting as an edit.
						TenderArticle oTenderArticle;
						oTenderArticle = new TenderArticle(oProject, oQuery, oOrder.Agreement.Tender, false);
						oTenderArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_article_name"));
						oTenderArticle.ArticleNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
						oTenderArticle._BimID = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("bim_id"));

						oOfferedArticle = new OfferedArticle((int)oQuery.FieldGetByName("offered_article_id"), oProject, oOrder.Agreement.Offer, oTenderArticle);
						oOfferedArticle.Load(oQuery);
						oOfferedArticle.HasChanged = false;
					}

					// The room is likewise built from the row, with its name and numbers taken
					// from the room columns.
					oRoom = new Room((int)oQuery.FieldGetByName("room_id"), oProject, oQuery, false);
					oRoom.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
					oRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
					oRoom.ArcitectNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
					oRoom.UserRoomNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("user_room_no"));

					// Each row yields one equipment object tied to its order, even when several
					// rows share an offered article.
					oConsignationOrderEquipment = new ConsignationOrderEquipment(oOfferedArticle, oRoom, oProject, oQuery);

					oConsignationOrderEquipment.Order = oOrder;

					AAdd(aEquipment, oConsignationOrderEquipment);
				}

				// Advances one row whether or not the order was found.
				oQuery.Skip(1);
			}

			oQuery.Close();

			return aEquipment;
		}

		/// <summary>
		/// Reads every remaining row of an accumulated query the caller has run, such as
		/// OrderAccumulatedQuery, giving one ConsignationOrderEquipmentAccumulated per row; the
		/// query isn't closed here, so its owner must close it.
		/// </summary>
		public virtual __Array BuildAccumulated(SQLQuery oQuery, Order oOrder)
		{
			ConsignationOrderEquipmentAccumulated oConsignationOrderEquipment;
			TenderArticle oTenderArticle;
			OfferedArticle oOfferedArticle;
			__Array aData = new __Array(new __Usual[0]);

			while (!oQuery.EOF)
			{
				// The name column holds the tender article's name where one exists and the
				// article's otherwise, as the COALESCE in the select chooses.
				oTenderArticle = new TenderArticle(oProject, oQuery, oOrder.Agreement.Tender, false);
				oTenderArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
				oTenderArticle.ArticleNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
				oTenderArticle._BimID = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("bim_id"));

				oOfferedArticle = new OfferedArticle((int)oQuery.FieldGetByName("offered_article_id"), oProject, oOrder.Agreement.Offer, oTenderArticle);

				oOfferedArticle.ModelNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_no"));
				oOfferedArticle.Name = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_name"));
				oOfferedArticle.ModelName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("article_model"));

				oOfferedArticle.Fabricate = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("fabricate"));
				oOfferedArticle.ManufacturerName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("manufacturer_name"));
				oOfferedArticle.PartOfArticleNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("part_of_func_no"));

				oConsignationOrderEquipment = new ConsignationOrderEquipmentAccumulated(oOfferedArticle, oOrder, oProject);
				oConsignationOrderEquipment.Load(oQuery);
				AAdd(aData, oConsignationOrderEquipment);

				oQuery.Skip(1);
			}

			return aData;
		}

		/// <summary>
		/// Expects LoadConsignationOrderStatus to have filled the options, for instance through
		/// ConsignationOrderStatusTypes; it doesn't load them itself.
		/// </summary>
		public virtual __Array GetConsignationOrderStatusOption(string cType)
		{
			// Options are stored as {type, statuses} pairs; the matching pair's 1-based position is
			// 0 when not found, which gives an empty array.
			int nStart = (int)aConsignationOrderStatusOptions.AScanExact(x => Library_XSharp.Functions.StrEquals(cType, AsString(((__Array)x)[0])));
			if (nStart != 0)
			{
				return (__Array)((__Array)aConsignationOrderStatusOptions[nStart - 1])[1];
			}
			return new __Array(new __Usual[0]);
		}

		/// <summary>
		/// Groups option rows by type into {type, statuses} pairs and runs only once, returning at
		/// once when the list is already filled.
		/// </summary>
		public virtual void LoadConsignationOrderStatus(params __Usual[] a)
		{
			SQLQuery oQuery;
			string cStatusType = "";
			__Array aArray = new __Array(new __Usual[0]);

			if (!Empty(aConsignationOrderStatusOptions))
			{
				return;
			}

			oQuery = new SQLQuery("SELECT * FROM consignation_order_status_option o JOIN consignation_order_status_type t USING (type) ORDER BY t.position, o.position", null, false);
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					// Rows come sorted by type, so a status joins the open group while the type
					// repeats, and a new type closes the group before it. Example: rows (A,x),
					// (A,y), (B,z) give {{A,{x,y}},{B,{z}}}.
					if (Library_XSharp.Functions.StrEquals(cStatusType, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("type"))))
					{
						AAdd(aArray, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("status")));
					}
					else
					{
						if (!Empty(cStatusType))
						{
							AAdd(aConsignationOrderStatusOptions, new __Array(new __Usual[] { cStatusType, aArray }));
						}

						cStatusType = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("type"));
						aArray = new __Array(new __Usual[] { Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("status")) });
					}
					oQuery.Skip(1);
				}

				// The last group is never closed inside the loop, so it is added here; with no
				// rows, nothing is added.
				if (!Empty(cStatusType))
				{
					AAdd(aConsignationOrderStatusOptions, new __Array(new __Usual[] { cStatusType, aArray }));
				}
			}
			// Reached on both success and failure, so the query is closed either way.
			oQuery.Close();
		}

		/// <summary>
		/// One label per equipment the consignation windows pass (their PrintLabel), on the label
		/// printer: its bar code and, by name, the texts the template holds (room, article,
		/// alternative id, serial and individual number).
		/// </summary>
		public virtual void PrintLabels(__Array aOrders, Window oWindow)
		{
			LabelPrinter oPrinter = new LabelPrinter(oWindow);
			uint nLen = ALen(aOrders);
			// Nothing is printed when there are no items or when the printer can't be started or
			// opened.
			if (nLen == 0 || !oPrinter.Start() || !oPrinter.Open())
			{
				return;
			}
			for (uint i = 1; i <= nLen; i++)
			{
				object oEquipment = __Usual.ToObject(aOrders[(int)i - 1]);
				// Values are read by field name with IVarGet, so each item must expose these names
				// and BarCode.
				foreach (string cField in new[] { "RoomText", "ArticleText", "AlternativID", "SerialNo", "IndividNo" })
				{
					oPrinter.SetText(cField, AsString(IVarGet(oEquipment, cField)));
				}
				oPrinter.SetBarCode(AsString(IVarGet(oEquipment, "BarCode")));
				// NextLabel runs only between labels, so N items give N-1 calls and no blank label
				// follows the last.
				if (i < nLen)
				{
					oPrinter.NextLabel();
				}
			}
			// Print runs once, after every label has been filled.
			oPrinter.Print();
		}

		// Properties

		public virtual string AdditionOrderAccumulatedQuery
		{
			// Gives the accumulated rows of every offered article of an addition order, ordered by
			// article function number; the order id is the only parameter.
			get
			{
				return cAdditionOrderEquipmentAccumulatedQuery + _cEquipmentAccumulatedGroupOrderPart;
			}
		}

		public virtual HashMap Agreements
		{
			get
			{
				return oAgreements;
			}
		}

		public virtual __Array ConsignationEquipmentStatusOptions
		{
			get
			{
				// The cached list is used only when it is non-empty, so an empty options table is
				// queried again on every read.
				if (!Empty(aConsignationEquipmentStatusOptions))
				{
					return aConsignationEquipmentStatusOptions;
				}
				SQLQuery oQuery = new SQLQuery("SELECT status FROM consignation_equipment_status_option ORDER BY position ASC", new __Array(new __Usual[0]), false);
				// A failed query returns a fresh empty array and leaves the cache unset, so the
				// next read retries.
				if (!oQuery.Success)
				{
					oQuery.Close();
					return new __Array(new __Usual[0]);
				}
				aConsignationEquipmentStatusOptions = new __Array(new __Usual[0]);
				while (!oQuery.EOF)
				{
					AAdd(aConsignationEquipmentStatusOptions, oQuery.FieldGetByName("status"));
					oQuery.Skip(1);
				}
				oQuery.Close();
				return aConsignationEquipmentStatusOptions;
			}
		}

		public virtual __Array ConsignationOrderStatusTypes
		{
			get
			{
				// Fills the options on first read through LoadConsignationOrderStatus, which
				// itself returns at once when options are already present.
				if (Empty(aConsignationOrderStatusOptions))
				{
					LoadConsignationOrderStatus();
				}
				return aConsignationOrderStatusOptions;
			}
		}

		public virtual string EquipmentAdditionOrderQuery
		{
			get
			{
				return cEquipmentAdditionOrderQuery;
			}
		}

		public virtual string EquipmentAdditionOrderSearchQuery
		{
			get
			{
				return cEquipmentAdditionOrderSearchQuery;
			}
		}

		public virtual string EquipmentOrderQuery
		{
			get
			{
				return cEquipmentOrderQuery;
			}
		}

		public virtual string EquipmentOrderSearchQuery
		{
			get
			{
				return cEquipmentOrderSearchQuery;
			}
		}

		public virtual string OrderAccumulatedQuery
		{
			get
			{
				// Gives the accumulated rows for a regular order, ordered by article function
				// number; the order id is the only parameter.
				return cOrderEquipmentAccumulatedQuery + _cEquipmentAccumulatedGroupOrderPart;
			}
		}

		public virtual HashMap Orders
		{
			get
			{
				return oOrders;
			}
		}

		public virtual string SingleAdditionOrderAccumulatedQuery
		{
			get
			{
				// The extra condition sits before the grouping, so the parameters are the order
				// id, then the offered article id.
				return cAdditionOrderEquipmentAccumulatedQuery + " AND oa.offered_article_id=?" + _cEquipmentAccumulatedGroupOrderPart;
			}
		}

		public virtual string SingleOrderAccumulatedQuery
		{
			get
			{
				// Same as the addition-order form, but over order occurrences: the order id, then
				// the offered article id.
				return cOrderEquipmentAccumulatedQuery + " AND oa.offered_article_id=?" + _cEquipmentAccumulatedGroupOrderPart;
			}
		}

		public virtual HashMap Suppliers
		{
			get
			{
				return oSuppliers;
			}
		}

		public virtual HashMap Tenders
		{
			get
			{
				return oTenders;
			}
		}
	}
}
