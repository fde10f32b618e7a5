/*
 * Shows the accumulated consignation equipment of one order as list rows, filling most columns
 * from each row's offered article. Load binds the order and takes its ConsignationOccurrences as
 * the row array. Status actions (open, remove, set status, menu commands, keys) go to
 * oStatusManager, and a true result triggers RefreshOccurrences. RefreshOccurrences reloads the
 * selected rows and passes them back through _UpdateItem. MenuInit first disables the row-specific
 * menu items, then re-enables them based on how many rows are selected and on the user's
 * consignation rights.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;

#pragma warning disable 1591
#pragma warning disable 219

public class ConsignationArticleWindow : PurchaseArticleOccurrenceWindow
{
	/// <summary>
	/// Built in the constructor from the menu's StatusMenuIdMap. Every status-changing entry point
	/// in this window delegates to it, and its bool result decides whether the occurrences are
	/// refreshed.
	/// </summary>
	protected ConsignationStatusListManager oStatusManager;

	public virtual Order Order
	{
		get
		{
			// Casts the record set by Load; a record that is not an Order throws
			// InvalidCastException here.
			return (Order)(object)oItem;
		}
	}

	public override void _UpdateItem(DBRecord oItem, XSharp.__Symbol sAction)
	{
		uint i, k;
		ConsignationOrderEquipmentAccumulated oarticle = null;
		bool lFound = false;

		// List rows are accumulated equipment, not offered articles, so an updated OfferedArticle
		// is mapped back to the row that wraps it before the base update runs.
		if (XSharp.RT.Functions.IsInstanceOfUsual(new XSharp.__Usual(oItem), (string)new XSharp.__Symbol("OfferedArticle")))
		{
			//The article itself was updated, check accumulated equipments to
			//find the coresponding accumulated equipment
			k = XSharp.RT.Functions.ALen(aItems);
			// Walks the 1-based XSharp array; element i lives at index i-1 of the underlying
			// storage.
			for (i = 1; i <= k; i++)
			{
				oarticle = (ConsignationOrderEquipmentAccumulated)XSharp.__Usual.ToObject(aItems[(int)i - 1]);
				// Reference comparison, so a separately loaded copy of the same article does not
				// match.
				if ((object)oarticle.OfferedArticle == (object)oItem)
				{
					lFound = true;
					break;
				}
			}
			// With no matching row, the list is left unchanged and only debug output records the
			// miss.
			if (!lFound)
			{
				Library_XSharp.Functions.DebugOutput("Offered article not found");
				return;
			}

			//set item to accumulated equipment
			oItem = oarticle;
		}

		base._UpdateItem(oItem, sAction);
	}

	public override void Delete(params XSharp.__Usual[] args)
	{
		// Delete on this window removes the selection from the consignation instead of deleting
		// records.
		RemoveFromConsignation();
	}

	public virtual void DoOpenMenuCommand()
	{
		if (oStatusManager.Open(true))
		{
			RefreshOccurrences();
		}
	}

	public override void DoOpen(DBRecord oItem)
	{
		// The passed record is ignored; opening follows the same path as the menu command.
		DoOpenMenuCommand();
	}

	public virtual void GenerateIndividuals(params XSharp.__Usual[] args)
	{
		ConsignationOrderEquipmentAccumulated oarticle;
		OfferedArticle oart;

		//This method is only available for user with WRITE..
		oarticle = (ConsignationOrderEquipmentAccumulated)(object)GetSelectedDBRecord();
		// Acts only on the single record returned by GetSelectedDBRecord and does nothing when
		// none is selected.
		if (!XSharp.RT.Functions.Empty(oarticle))
		{
			oart = oarticle.OfferedArticle;
			if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_INDIVIDUAL"), Language.GetLang("LANG_GENERATE_INDIVIDUAL"), this))
			{
				// Individuals are created under the window's order, passed as a LevelItem, and
				// only after the user confirms.
				oart.CreateIndividuals((LevelItem)(object)oItem);
				Refresh();
			}
		}
	}

	public override XSharp.__Usual GetListItemDesc(params XSharp.__Usual[] args)
	{
		int nArgs = args == null ? 0 : args.Length;
		XSharp.__Usual oItem = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
		XSharp.__Usual cDefaultName = nArgs >= 2 ? args[1] : XSharp.__Usual._NIL;

		ConsignationOrderEquipmentAccumulated oarticle;
		OfferedArticle oart;

		// args[0] is the row item and args[1] a fallback name; accumulated rows are described by
		// their offered article's TenderArticleNumber and carry that article as the object.
		oarticle = (ConsignationOrderEquipmentAccumulated)XSharp.__Usual.ToObject(oItem);
		if (!XSharp.RT.Functions.Empty(oarticle))
		{
			oart = oarticle.OfferedArticle;
			return new XSharp.__Usual(new DBRecordListItemDesc((XSharp.__Usual)oart.TenderArticleNumber, new XSharp.__Usual(oart)));
		}
		return new XSharp.__Usual(new DBRecordListItemDesc(cDefaultName, oItem));
	}

	/// <summary>
	/// The window name and true go to the base constructor; the column setup below must finish
	/// before BuildListView reads it.
	/// </summary>
	public ConsignationArticleWindow(XSharp.__Usual oOwner, XSharp.__Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, (XSharp.__Usual)"ConsignationItemWindow", (XSharp.__Usual)true, oListType)
	{
		ConsignationArticleMenu oMenu;
		XSharp.__Usual symItem = new XSharp.__Symbol("item");

		// The first nine entries are arrays of 2, #item and a property name, read through the
		// row's item; the last four are plain field names. The four column arrays are parallel and
		// must keep 13 entries in the same order.
		aListViewColumFields = new XSharp.__Array(new XSharp.__Usual[] {
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "TenderArticleNumber" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "TenderArticleName" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "TenderArticleBimId" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "ModelNo" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "Fabricate" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "ManufacturerName" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "ModelName" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "Name" }),
			new XSharp.__Array(new XSharp.__Usual[] { 2, symItem, "PartOfArticleNumber" }),
			"OrderedQuantity",
			"Quantity",
			"CommonStatus",
			"AnyFolloupText"
		});

		aListViewColumNames = new XSharp.__Array(new XSharp.__Usual[] {
			Language.GetLang("LANG_ARTICLE_NO") + ":",
			Language.GetLang("LANG_NAME") + ":",
			Language.GetLang("LANG_BIM_ID") + ":",
			Language.GetLang("LANG_SUPPLIER_ARTICLE_NO"),
			Language.GetLang("LANG_MANUFACTURE") + ":",
			Language.GetLang("LANG_MANUFACTURER") + ":",
			Language.GetLang("LANG_MODEL") + ":",
			Language.GetLang("LANG_SUPPLIERS_MODEL_NAME"),
			Language.GetLang("LANG_SUB_COMPONENT_OF") + ":",
			Language.GetLang("LANG_ORDERED_QUANTITY") + ":",
			Language.GetLang("LANG_QUANTITY_RECEIVED") + ":",
			Language.GetLang("LANG_STATUS") + ":",
			Language.GetLang("LANG_FOLLOWUP") + ":"
		});
		aListViewColumWidth = new XSharp.__Array(new XSharp.__Usual[] { 8, 10, 8, 10, 10, 10, 10, 10, 10, 8, 8, 10, 8 });
		// The "I" entries type the ordered and received quantity columns, the 10th and 11th.
		aListViewColumType = new XSharp.__Array(new XSharp.__Usual[] { "", "", "", "", "", "", "", "", "", "I", "I", "", "" });

		this.BuildListView();

		// The menu is created before the status manager because the manager is given the menu's
		// StatusMenuIdMap.
		oMenu = new ConsignationArticleMenu(oProject);

		//user rights
		oStatusManager = new ConsignationStatusListManager(oProject, new XSharp.__Usual(this), new XSharp.__Usual(oMenu.StatusMenuIdMap));

		oListView.ContextMenu = new XSharp.__Usual(oMenu);
		// Rights values numerically above permWrite make the window read-only; permWrite and lower
		// values leave it writable.
		lReadOnly = ((int)this.oProject.User.ConsignationRights > (int)Domain.PermissionLevel.permWrite);
	}

	public override bool Load(DBItem oItem, bool lForceReload)
	{
		Order oOrder;

		// An empty item returns true and keeps the current order and rows.
		if (XSharp.RT.Functions.Empty(oItem))
		{
			return true;
		}

		// Reloading the same order is skipped unless lForceReload is set, which is why NewPartOf
		// passes true.
		if (!XSharp.RT.Functions.Empty(this.oItem) && !lForceReload && ((object)this.oItem == (object)oItem))
		{
			return true;
		}
		Library_XSharp.Functions.ShowWaitCursor();

		//Create links to datasources
		this.oItem = oItem;
		oOrder = (Order)(object)oItem;

		// The window's row array is taken from the order, and RefreshListView below draws from it.
		aItems = oOrder.ConsignationOccurrences;

		//update window title
		this.Caption = (XSharp.__Usual)(Language.GetLang("LANG_CONSIGNATION") + " - " + oItem.Name);

		//refresh window
		this.RefreshListView();

		Library_XSharp.Functions.ShowNormalCursor();

		return true;
	}

	public override XSharp.__Usual MenuCommand(params XSharp.__Usual[] args)
	{
		XSharp.__Usual oMCE = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

		base.MenuCommand(oMCE);

		// The base handler runs first, then the status manager; NIL is returned either way.
		if (oStatusManager.MenuCommand((VO.MenuCommandEvent)XSharp.__Usual.ToObject(oMCE)))
		{
			RefreshOccurrences();
		}
		return XSharp.__Usual._NIL;
	}

	public override XSharp.__Usual MenuInit(params XSharp.__Usual[] args)
	{
		XSharp.__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
		_Menu oMenu;

		base.MenuInit(oEvent);

		// Only events that carry a Menu of type __menu are handled; others fall through to return
		// NIL.
		if (!XSharp.RT.Functions.Empty(oEvent) && XSharp.RT.Functions.IsInstanceOfUsual(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oEvent), "Menu"), f.__menu))
		{
			oMenu = (_Menu)XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oEvent), "Menu"));

			//Change PartOf and Individual to disabled
			//Set Disabled as the default state
			oMenu.DisableItem(1335);
			oMenu.DisableItem(3002);
			oMenu.DisableItem(3003);
			oMenu.DisableItem(1334);
			oMenu.DisableItem(1334);

			//Enable Data if only one item is selected
			if (XSharp.RT.Functions.ALen(GetSelectedDBRecords()) == 1)
			{
				oMenu.EnableItem(1334);
			}

			//Enable Individual methods
			if (XSharp.RT.Functions.ALen(GetSelectedDBRecords()) > 0 && this.oProject.User.ConsignationRights == Domain.PermissionLevel.permWrite)
			{
				oMenu.EnableItem(3002);
				oMenu.EnableItem(3003);

				//Enable part of and individual methods only for parent articles
				if (XSharp.RT.Functions.ALen(GetSelectedDBRecords()) == 1 && XSharp.RT.Functions.Empty(((ConsignationOrderEquipmentAccumulated)(object)GetSelectedDBRecord()).OfferedArticle.PartOfArticleNumber))
				{
					oMenu.EnableItem(1335);
				}
			}
		}
		return XSharp.__Usual._NIL;
	}

	public virtual void NewPartOf(params XSharp.__Usual[] args)
	{
		ConsignationOrderEquipmentAccumulated oArticle;
		OfferedArticle oOfferedArticle;
		PartOfOfferedArticle oPartOfOfferedArticle;
		NewOfferedArticleDialog oNoa;

		//Get saved article
		oArticle = (ConsignationOrderEquipmentAccumulated)(object)GetSelectedDBRecord();
		if (XSharp.RT.Functions.Empty(oArticle))
		{
			return;
		}

		oOfferedArticle = oArticle.OfferedArticle;
		//check status of article, if already a subpart of => do not allow
		if (!XSharp.RT.Functions.Empty(oOfferedArticle.PartOfArticleNumber))
		{
			Library_XSharp.Functions.DebugOutput("Already part of!");
			return;
		}

		//Create a new PartOf offeredarticle
		oPartOfOfferedArticle = new PartOfOfferedArticle(0, this.oProject, oOfferedArticle.Offer, null, oOfferedArticle.ID);

		//Create window and set attributes
		oNoa = new NewOfferedArticleDialog(new XSharp.__Usual(this), new XSharp.__Usual(this.oProject), new XSharp.__Usual(oPartOfOfferedArticle));
		oNoa.Show(3);

		// The part is saved only if the dialog returns 1 and the user confirms the warning.
		if (oNoa.Result == (XSharp.__Usual)1 && Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_CONFIRM"), Language.GetLang("LANG_ADD_PART_OF_WARN"), this))
		{
			//Save As a new partof
			oPartOfOfferedArticle.Save();

			//Reload the saved article to be PartOf
			Load(oItem, true);
		}
	}

	public override void OnKey(params XSharp.__Usual[] args)
	{
		int nArgs = args != null ? args.Length : 0;
		XSharp.__Usual oControl = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
		XSharp.__Usual wKeyCode = nArgs >= 2 ? args[1] : XSharp.__Usual._NIL;

		// The base key handling runs before the status manager sees the key code.
		base.OnKey(oControl, wKeyCode);
		if (oStatusManager.OnKey(wKeyCode))
		{
			RefreshOccurrences();
		}
	}

	public virtual DBRecord OpenOfferedArticleSpesification(params XSharp.__Usual[] args)
	{
		ConsignationOrderEquipmentAccumulated oarticle;
		OfferedArticle oart = null;
		SQLQuery sQuery;

		oarticle = (ConsignationOrderEquipmentAccumulated)(object)this.GetSelectedDBRecord();
		if (!XSharp.RT.Functions.Empty(oarticle))
		{
			oart = oarticle.OfferedArticle;

			// The offered article is reread by its ID, the single ? parameter. part_of_func_no is
			// an empty string when part_of is null, and otherwise the article_func_no of the
			// parent's article. The evaluation, correction and present value columns are fixed at
			// 0.
			sQuery = new SQLQuery("SELECT oa.offered_article_id, oa.supplier_id, oa.tender_id, oa.article_id, oa.price AS oa_price, oa.currency, " +
				"oa.article_no, oa.article_name, oa.manufacturer_id, m.name as manufacturer_name, oa.article_model, oa.fabricate, " +
				"oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.part_of, oa.oa_status, " +
				"CASE WHEN oa.part_of IS NULL THEN '' ELSE " +
				"(SELECT aTopPart.article_func_no FROM article aTopPart WHERE aTopPart.article_id=(select oaTop.article_id from offered_article oaTop where oaTop.offered_article_id=oa.part_of)) END AS part_of_func_no, " +
				"0 AS evaluation_sum,  " +
				"0 AS sum_price_corrections, " +
				"0 as present_value, " +
				"value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price " +
				"FROM offered_article oa LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) WHERE offered_article_id=?",
				new XSharp.__Array(new XSharp.__Usual[] { (XSharp.__Usual)oart.ID }), (XSharp.__Usual)false);

			// The specification window opens only after a successful query, and the query is
			// closed in both cases.
			if (sQuery.Success)
			{
				oart.Load(sQuery);
				new OfferedArticleSpesificationWindowStarter().Start(this.oProject, oart, this, false, false, string.Empty);
			}

			sQuery.Close();
		}

		// Returns null when nothing is selected; after a failed query the article is returned
		// without being reloaded.
		return oart;
	}

	public virtual void PrintLabel(params XSharp.__Usual[] args)
	{
		XSharp.__Array aequipments = new XSharp.__Array(new XSharp.__Usual[0]);

		XSharp.__Array aSelectedAccumulatedEquipment = GetSelectedDBRecords();
		int nLen = (int)XSharp.RT.Functions.ALen(aSelectedAccumulatedEquipment);
		int i = 0;

		// With no selected rows, nothing is sent for printing.
		if (nLen == 0)
		{
			return;
		}

		//merge all equipments for the selected articles
		for (i = 1; i <= nLen; i++)
		{
			ConsignationOrderEquipmentAccumulated oAccumulatedEquipment = (ConsignationOrderEquipmentAccumulated)XSharp.__Usual.ToObject(aSelectedAccumulatedEquipment[i - 1]);
			// Each selected row adds its offered article's consignation order equipment for this
			// order, so all rows end up in one array.
			aequipments = Library_XSharp.Functions.ArrayMerge(aequipments, oAccumulatedEquipment.OfferedArticle.GetConsignationOrderEquipment((Order)(object)oItem));
		}

		// A late-bound call passes the merged equipment and this window to the project's
		// ConsignationManager.
		XSharp.RT.Functions.Send(new XSharp.__Usual(this.oProject.ConsignationManager), "printLabels", (XSharp.__Usual)aequipments, new XSharp.__Usual(this));
	}

	public virtual void RefreshOccurrences(params XSharp.__Usual[] args)
	{
		DBItem sItem;
		XSharp.__Array aSelArray;
		uint dwItem;
		uint nCount;

		// The occurrence item window is refreshed only when it is open; the selected list rows
		// are reloaded in either case.
		if (!XSharp.RT.Functions.Empty(this.oOccurrenceInItemWin))
		{
			// The occurrence item window is refreshed first, but only when it exists.
			this.oOccurrenceInItemWin.Refresh();
		}

		aSelArray = this.GetSelectedDBRecords();

		nCount = XSharp.RT.Functions.ALen(aSelArray);
		for (dwItem = 1; dwItem <= nCount; dwItem++)
		{
			sItem = (DBItem)XSharp.__Usual.ToObject(aSelArray[(int)dwItem - 1]);
			// Each selected record is reloaded from its source and then redrawn through
			// _UpdateItem with #Update. For offered articles, that path maps them to their row.
			sItem.Load(null);
			this._UpdateItem(sItem, new XSharp.__Symbol("Update"));
		}
		// Focus returns to this window after the refresh.
		this.SetFocus();
	}

	public virtual void RemoveFromConsignation(params XSharp.__Usual[] args)
	{
		if (oStatusManager.RemoveFromConsignation())
		{
			RefreshOccurrences();
		}
	}

	public virtual void RemoveIndividuals(params XSharp.__Usual[] args)
	{
		ConsignationOrderEquipmentAccumulated oarticle;
		OfferedArticle oart;

		//This method is only available for user with WRITE..
		oarticle = (ConsignationOrderEquipmentAccumulated)(object)this.GetSelectedDBRecord();
		// Mirrors GenerateIndividuals: one selected row, confirmation, then removal under the
		// window's order.
		if (!XSharp.RT.Functions.Empty(oarticle))
		{
			oart = oarticle.OfferedArticle;
			if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_INDIVIDUAL"), Language.GetLang("LANG_REMOVE_INDIVIDUAL"), this))
			{
				oart.RemoveIndividuals((LevelItem)(object)oItem);
				this.Refresh();
			}
		}
	}

	public virtual void SetStatus(string cStatus)
	{
		// The status string is passed unchanged to the manager, which decides whether anything
		// changed.
		if (oStatusManager.SetStatus(cStatus))
		{
			RefreshOccurrences();
		}
	}
}
