/*
 * Lets the user choose which of a tender's occurrences to purchase. The dialog draws filter
 * controls above two checkbox lists: an owner restriction, one radio group per project article
 * priority, and an advanced room search. The article window lists the tender's accumulated
 * occurrences to purchase, and the occurrence window lists the room occurrences of one accumulated
 * row. Each filter change is written onto the tender and force-reloads the article window, which
 * then selects its first row, or the occurrence window is cleared when the list is empty. Checkbox
 * clicks write straight into each row's Include field, so OK hands back the article window's items
 * with those flags set.
 */
using Library_XSharp;
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Checkbox list over a tender's accumulated occurrences to purchase; when the checked state of the
/// selected row changes, its owner is told which row changed.
/// </summary>
public class TenderChooseAOWin : PurchaseArticleOccurrenceWindow
{
	/// <summary>
	/// Empty override, so a delete request on this list does nothing.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] a)
	{
	}

	/// <summary>
	/// The column arrays must be set before BuildListView at the end, and all four hold eight
	/// entries in the same column order.
	/// </summary>
	public TenderChooseAOWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, __Usual._NIL, __Usual._NIL, oListType)
	{
		__Usual symItem = new __Symbol("Item");

		// The first six columns name a field through three-element arrays built on the Item
		// symbol; the last two are plain field names of the row object.
		aListViewColumFields = new __Array(new __Usual[] {
			(__Usual)new __Array(new __Usual[] { 2, symItem, "ArticleNumber" }),
			(__Usual)new __Array(new __Usual[] { 2, symItem, "Name" }),
			(__Usual)new __Array(new __Usual[] { 2, symItem, "_BimId" }),
			(__Usual)new __Array(new __Usual[] { 2, symItem, "Price" }),
			(__Usual)new __Array(new __Usual[] { 2, symItem, "BudgetGroup" }),
			(__Usual)new __Array(new __Usual[] { 2, symItem, "Responsibility" }),
			"Quantity",
			"QuantityOption" });

		aListViewColumNames = new __Array(new __Usual[] {
			Language.GetLang("LANG_ARTICLE_NO") + ":",		// 1
			Language.GetLang("LANG_NAME") + ":",			// 2
			Language.GetLang("LANG_BIM_ID") + ":",			// 3
			Language.GetLang("LANG_BUDGET_PRICE") + ":",	// 4
			Language.GetLang("LANG_BUDGETGROUP") + ":",		// 5
			Language.GetLang("LANG_RESPONSIBILITY") + ":",	// 6
			Language.GetLang("LANG_QUANTITY") + ":",		// 7
			Language.GetLang("LANG_OPTION") + ":" });		// 8

		aListViewColumWidth = new __Array(new __Usual[] { 12, 20, 8, 8, 8, 8, 6, 6 });
		aListViewColumType = new __Array(new __Usual[] { "", "", "", "Price", "", "", "I", "I" });

		// Checkbox state is read from and written to the row's Include field.
		this.EnableCheckBoxes();
		this.cCheckBoxValueField = "Include";

		oListView.SetExStyle(512, true);
		this.BuildListView();
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual ListViewItemChanged(params __Usual[] a)
	{
		__Usual oEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
		TenderOccurrenceForPurchaseAccumulated y;
		VO.ListViewItem l;
		VO.ListViewColumn oColumn;

		// The base handler runs first; the row object is then fetched from the item's value under
		// the first column's name symbol.
		base.ListViewItemChanged(oEvent);

		l = (VO.ListViewItem)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ListViewItem"));

		oColumn = (VO.ListViewColumn)__Usual.ToObject(oListView.GetColumn(1));

		// The event may carry no item, in which case nothing is changed.
		if (l != null)
		{
			y = (TenderOccurrenceForPurchaseAccumulated)__Usual.ToObject(l.GetValue(oColumn.NameSym));
			// Doppelten Aufruf vermeiden
			if (y.Include != l.Checked)
			{
				y.Include = l.Checked;
				// The owner is notified only for the selected row; a checkbox change on an
				// unselected row just updates Include.
				if (l.Selected)
				{
					// The owner is the dialog, whose AggregatedOccurrenceChanged loads the room
					// occurrences of y into the occurrence window.
					XSharp.RT.Functions.Send(this.Owner, new __Symbol("AggregatedOccurrenceChanged"), new __Usual(y));
				}
			}
		}

		return __Usual._NIL;
	}

	public override bool Load(DBItem oItem, bool lForceReload)
	{
		// Skips the reload when the same object is passed without force; the dialog passes true
		// after changing tender filters, so the list is rebuilt even though the tender is the same
		// object.
		if (this.oItem != null && !lForceReload && (object)this.oItem == (object)oItem)
		{
			return true;
		}

		Library_XSharp.Functions.ShowWaitCursor();

		this.oItem = oItem;

		// The tender's OccurrencesToPurchase property is read on every load, so filters set on the
		// tender take effect through a forced reload.
		aItems = ((Tender)(object)oItem).OccurrencesToPurchase;
		this.Caption = Language.GetLang("LANG_OCCURRENCES") + " - " + oItem.Name;
		this.RefreshListView();

		Library_XSharp.Functions.ShowNormalCursor();

		return true;
	}
}

/// <summary>
/// Modal dialog that filters a tender's occurrences to purchase and lets the user tick which ones
/// to include.
/// </summary>
public class TenderChooseOccurrencsDialog : ResizableDialog
{
	protected Project oProject;
	protected TenderChooseAOWin oArticleWin;
	protected TenderChooseOIRWin oOccurrenceWin;
	protected Tender oTender;
	/// <summary>
	/// One radio group per entry of the project's ArticlePriorities, in the same order.
	/// </summary>
	protected __Array aGUIElementRadio;
	protected OKCancelButtonDrawer oBD;
	protected GUIElementComboBox oGEOwner;
	/// <summary>
	/// Holds all drawn elements, so the room search button's status text can be set by symbol.
	/// </summary>
	protected GUIElementCollection oGEC;

	/// <summary>
	/// The owner restriction box of the choose dialogs: no restriction (the default), not set, then the
	/// project's article owners.
	/// </summary>
	internal static GUIElementComboBox NewOwnerComboBox(Project oProject)
	{
		// The two fixed entries always come first, followed by any owners from the project.
		__Array aOwners = new __Array(new __Usual[] {
			(__Usual)new __Array(new __Usual[] { Language.GetLang("LANG_NO_RESTRICTION") }),
			(__Usual)new __Array(new __Usual[] { Language.GetLang("LANG_NOT_SET") }) });
		if (oProject.ArticleOwner != null)
		{
			aOwners = Library_XSharp.Functions.ArrayMerge(aOwners, oProject.ArticleOwner);
		}
		GUIElementComboBox oGEOwner = new GUIElementComboBox(aOwners, 5);
		// ListBoxSelect turns this default back into an empty restriction.
		oGEOwner.DefaultVal = Language.GetLang("LANG_NO_RESTRICTION");
		return oGEOwner;
	}

	/// <summary>
	/// TenderChooseOccurrencsDialog(oOwner, oProject, oTender): the owner restriction, one radio
	/// group per article priority (set from the tender's priorities) and the room search above the
	/// tender's articles to purchase as a checkbox list over the room occurrences of the selected
	/// one, over OK and Cancel; OK hands the rows on as Occurrences.
	/// </summary>
	public TenderChooseOccurrencsDialog(__Usual oOwner, __Usual oProject, __Usual oTender)
		: base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
	{
		DynamicGUIDrawer oDrawer;
		GUIElementRadio oGERadio;
		__Array aPO, aTP;
		uint nI;
		string cType;

		this.oProject = (Project)__Usual.ToObject(oProject);
		this.oTender = (Tender)__Usual.ToObject(oTender);
		Size = new VO.Dimension(800, 700);
		oDrawer = new DynamicGUIDrawer();

		oGEOwner = NewOwnerComboBox(this.oProject);
		oDrawer.Add(Language.GetLang("LANG_OWNER") + ":", oGEOwner);

		// One group per project priority, in the order of oProject.ArticlePriorities, which
		// ButtonClick relies on; "N" stands for no type.
		aGUIElementRadio = new __Array(new __Usual[0]);
		aPO = this.oProject.ArticlePriorities;
		aTP = this.oTender.Priorities;
		for (nI = 1u; nI <= XSharp.RT.Functions.ALen(aPO); nI++)
		{
			oGERadio = new GUIElementRadio(new __Array(new __Usual[] {
				(__Usual)new __Array(new __Usual[] { Language.GetLang("LANG_NONE"), "N" }),
				(__Usual)new __Array(new __Usual[] { Language.GetLang("LANG_QUANTITY"), "Q" }),
				(__Usual)new __Array(new __Usual[] { Language.GetLang("LANG_OPTION"), "O" }) }), "", false, "", 3);
			// Tender priority entries are matched by position, not by key, and their element 1 is
			// the type; for example, with three project priorities and two tender entries, the
			// third group defaults to "N".
			cType = aTP != null && nI <= XSharp.RT.Functions.ALen(aTP) ? (string)((XSharp.IIndexer)__Usual.ToObject(aTP[(int)nI - 1]))[1] : "";
			oGERadio.DefaultVal = XSharp.RT.Functions.Empty(cType) ? "N" : cType;
			XSharp.RT.Functions.AAdd(aGUIElementRadio, oGERadio);
			// Element 0 of a project priority is its label; ButtonClick stores element 1 as the
			// key.
			oDrawer.Add((string)((XSharp.IIndexer)__Usual.ToObject(aPO[(int)nI - 1]))[0] + ":", oGERadio);
		}

		oDrawer.Add(Language.GetLang("LANG_ROOM") + ":", new GUIElementButton("SearchRoomAdvanced", 1));
		oDrawer.Draw(this, new VO.Point(5, XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Top") - 10));
		oGEC = new GUIElementCollection(oDrawer.GUIElements);
		// Applies the DefaultVal values set above to the drawn controls.
		oGEC.SetDefaultValues();

		// Both windows get the dialog as owner so they can send events to it. The link below must
		// exist before SwapBuyOptionValues runs, and the first load happens before the windows are
		// shown.
		oArticleWin = new TenderChooseAOWin(new __Usual(this), oProject, null);
		oOccurrenceWin = new TenderChooseOIRWin(new __Usual(this), oProject, null);
		oOccurrenceWin.AccumulatedWin = oArticleWin;
		oArticleWin.Load(this.oTender, false);
		oArticleWin.Show();
		oOccurrenceWin.Show();
		oBD = new OKCancelButtonDrawer(this);
	}

	/// <summary>
	/// The article window's rows, carrying the Include flags the user set.
	/// </summary>
	public virtual __Array Occurrences
	{
		get { return oArticleWin.Items; }
	}

	/// <summary>
	/// Called with null when the article list is empty.
	/// </summary>
	public virtual void AggregatedOccurrenceChanged(Occurrence oO)
	{
		if (oOccurrenceWin != null)
		{
			oOccurrenceWin.Load(oO, false);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oBCE" })]
	public override __Usual ButtonClick(params __Usual[] a)
	{
		__Usual oBCE = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
		__Usual uRetVal;
		uint nI, nLen;
		string cValue = "";
		__Array aPriorities = new __Array(new __Usual[0]);

		uRetVal = base.ButtonClick(oBCE);

		// Only radio clicks rebuild the priorities; all groups are reread, not just the clicked
		// one.
		if (XSharp.RT.Functions.IsInstanceOf(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oBCE), "Control")), "RadioButton"))
		{
			nLen = XSharp.RT.Functions.ALen(this.aGUIElementRadio);
			__Array aPO;

			aPO = oProject.ArticlePriorities;
			for (nI = 1u; nI <= nLen; nI++)
			{
				cValue = (string)XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(aGUIElementRadio[(int)nI - 1]), "Control")), "Value");
				// For example, priorities A and B set to Q and None give {{keyA,"Q"},{keyB,""}},
				// so "N" is never stored.
				XSharp.RT.Functions.AAdd(aPriorities, (__Usual)new __Array(new __Usual[] { ((XSharp.IIndexer)__Usual.ToObject(aPO[(int)nI - 1]))[1], cValue == "N" ? "" : cValue }));
			}
			oTender.Priorities = aPriorities;
			oArticleWin.Load(oTender, true);

			// After each reload, the first row is selected, or the occurrence window is cleared if
			// nothing is left.
			if (oArticleWin.ListView.ItemCount > 0)
			{
				oArticleWin.ListView.SelectItem(1);
			}
			else
			{
				this.AggregatedOccurrenceChanged(null);
			}
		}

		return uRetVal;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual Cancel(params __Usual[] a)
	{
		// Ends with 0, while OK ends with 1.
		this.EndDialog(0);
		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void ClearSearchRoomAdvanced(params __Usual[] a)
	{
		// Clears the shown status and drops the room filter, then force-reloads.
		oGEC.SetMethodResult(new __Symbol("SearchRoomAdvanced"), "", "");
		oTender.RoomFilter = null;
		oArticleWin.Load(oTender, true);

		if (oArticleWin.ListView.ItemCount > 0)
		{
			oArticleWin.ListView.SelectItem(1);
		}
		else
		{
			this.AggregatedOccurrenceChanged(null);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oControlEvent" })]
	public override __Usual ListBoxSelect(params __Usual[] a)
	{
		__Usual oControlEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;

		base.ListBoxSelect(oControlEvent);

		// firma eingeschränkt
		if (oGEOwner != null && !XSharp.RT.Functions.Empty(oControlEvent) && oGEOwner.Control == __Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control")))
		{
			// Only the no-restriction entry maps to ""; any other pick, including the not-set
			// entry, is stored as its shown text.
			oTender.RestrictToOwner = (string)(oGEOwner.Value == (__Usual)Language.GetLang("LANG_NO_RESTRICTION") ? (__Usual)"" : oGEOwner.Value);

			oArticleWin.Load(oTender, true);

			if (oArticleWin.ListView.ItemCount > 0)
			{
				oArticleWin.ListView.SelectItem(1);
			}
			else
			{
				this.AggregatedOccurrenceChanged(null);
			}
		}

		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual OK(params __Usual[] a)
	{
		this.EndDialog(1);
		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void SearchRoomAdvanced(params __Usual[] a)
	{
		RoomSearchViewWindow oRSVW;

		oRSVW = new RoomSearchViewWindow(new __Usual(this), new __Usual(oProject));

		oRSVW.Show(3);

		// On any other result, the tender's room filter and the list are left unchanged.
		if (oRSVW.Result == 1)
		{
			oTender.RoomFilter = oRSVW.SearchBuilderResult;
			// Shows the set status beside the room search button.
			oGEC.SetMethodResult(new __Symbol("SearchRoomAdvanced"), Language.GetLang("LANG_SET"), "");
			oArticleWin.Load(oTender, true);

			if (oArticleWin.ListView.ItemCount > 0)
			{
				oArticleWin.ListView.SelectItem(1);
			}
			else
			{
				this.AggregatedOccurrenceChanged(null);
			}
		}
	}
}

/// <summary>
/// Checkbox list over the room occurrences of one accumulated row; it can swap a row's quantity and
/// option values while keeping the accumulated totals in step.
/// </summary>
public class TenderChooseOIRWin : TenderOIRWin
{
	/// <summary>
	/// Set by the dialog; SwapBuyOptionValues updates rows in this window.
	/// </summary>
	protected TenderChooseAOWin oAccumulatedWin;

	public virtual TenderChooseAOWin AccumulatedWin
	{
		set { this.oAccumulatedWin = value; }
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] a)
	{
	}

	public override void DoOpen(DBRecord oItem)
	{
	}

	/// <summary>
	/// The rows are the RoomOccurrences of the accumulated item passed to Load.
	/// </summary>
	public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
	{
		return ((TenderOccurrenceForPurchaseAccumulated)(object)oItem).RoomOccurrences;
	}

	public TenderChooseOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, oListType)
	{
		this.cCheckBoxValueField = "Include";
		oListView.SetExStyle(512, true);
		this.EnableCheckBoxes();

		//contextmenu

		ContextMenu oCM;

		// The context menu's only added entry calls SwapBuyOptionValues on the selected rows.
		oCM = new ContextMenu((__Usual)new __Array(new __Usual[] { 1241, 1242 }), oProject, 4, 1);
		oCM.AddItem(Language.GetLang("LANG_SWAP_BUY_OPTION_VALUES"), new __Symbol("SwapBuyOptionValues"), 1, true);

		oListView.ContextMenu = new __Usual(oCM);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual ListViewItemChanged(params __Usual[] a)
	{
		__Usual oEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
		__Usual uRetVal;
		VO.ListViewItem l;
		VO.ListViewColumn oColumn;

		// The first column's name symbol is the key under which each item stores its row object.
		oColumn = (VO.ListViewColumn)__Usual.ToObject(oListView.GetColumn(1));

		uRetVal = base.ListViewItemChanged(oEvent);

		l = (VO.ListViewItem)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ListViewItem"));

		if (l != null)
		{
			((TenderOccurrenceForPurchase)__Usual.ToObject(l.GetValue(oColumn.NameSym))).Include = l.Checked;
		}

		return uRetVal;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void SwapBuyOptionValues(params __Usual[] a)
	{
		__Array aItems = this.GetSelectedDBRecords();
		uint nCount = XSharp.RT.Functions.ALen(aItems);
		TenderOccurrenceForPurchase oOccurrence;
		TenderOccurrenceForPurchaseAccumulated oOccurrenceAccumulated;
		int nHlp;

		for (uint i = 1u; i <= nCount; i++)
		{
			oOccurrence = (TenderOccurrenceForPurchase)__Usual.ToObject(aItems[(int)i - 1]);
			// Each room occurrence's Item is the accumulated row it belongs to.
			oOccurrenceAccumulated = (TenderOccurrenceForPurchaseAccumulated)(object)oOccurrence.Item;

			// quantity summe auf accumulated
			oOccurrenceAccumulated.Quantity = oOccurrenceAccumulated.Quantity + oOccurrence.QuantityOption - oOccurrence.Quantity;

			// quantityoption summe auf accumulated
			oOccurrenceAccumulated.QuantityOption = oOccurrenceAccumulated.QuantityOption - oOccurrence.QuantityOption + oOccurrence.Quantity;

			// quantity und quantityoption umkehren
			nHlp = oOccurrence.QuantityOption;
			oOccurrence.QuantityOption = oOccurrence.Quantity;
			oOccurrence.Quantity = nHlp;

			// Both rows are redrawn, which needs AccumulatedWin to be set.
			this._UpdateItem(oOccurrence, new __Symbol("Update"));
			oAccumulatedWin._UpdateItem(oOccurrenceAccumulated, new __Symbol("Update"));
		}
	}
}
