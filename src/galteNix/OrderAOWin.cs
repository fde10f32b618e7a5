/*
 * Shows an order's accumulated article occurrences as a list and lets the user add to them, delete
 * them or open the offered article behind a row. Adding and deleting are both refused with a
 * message while the order is locked. Adding opens OrderChooseOccurrencsDialog modally. When it
 * returns 1, every row in its Occurrences array is saved one by one under a progress dialog, and
 * then the list is refreshed. Opening a row works on the current list selection, never on a passed
 * record, and does nothing when no row is selected.
 */
using System;

using XSharp;
using Torvoza.Galtenix.Classes;
using Domain;
using Languages;

public class OrderAOWin : PurchaseArticleOccurrenceWindow {
	/// <summary>
	/// Command IDs shared by the context menu built in the constructor and by MenuInit, which
	/// enables or disables the same items.
	/// </summary>
	private const int IDF_OPENORDER = 1283;
	private const int MI_VIEWPROPERTIES = 1205;
	private const int MI_DELETE = 1151;

	/// <summary>
	/// Builds one list column spec as the array {2, #ITEM, cName}. Every column except Quantity is
	/// given this way; Quantity stays a plain field name.
	/// </summary>
	private static __Usual FieldColumn(string cName) {
		return new __Array(new __Usual[] { 2, new __Symbol("ITEM"), cName });
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void AddMenuCommand(params __Usual[] a) {
		// The lock check comes before the dialog is created, so a locked order never shows the
		// chooser.
		if (((Order)oItem).Locked) {
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ORDER_IS_LOCKED"), Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"), this);
			return;
		}

		OrderChooseOccurrencsDialog oWin = new OrderChooseOccurrencsDialog(new __Usual(this), new __Usual(oProject), new __Usual(oItem));
		oWin.Show(3);
		// Only 1, set by the dialog's OK, leads to saving; Cancel ends the dialog with 0 and
		// nothing is written.
		if (oWin.Result == (__Usual)1) {
			__Array oOccurrences = oWin.Occurrences;
			// The loop counts from 1 to dwCount, so element i is read at the zero-based index i-1.
			// With an empty array the range is 0..0, the loop body never runs, and the list is
			// still refreshed.
			uint i, dwCount = XSharp.RT.Functions.ALen(oOccurrences);

			ProgressBarDialog oPD = new ProgressBarDialog(new __Usual(this));
			oPD.Range = new VO.Range(0, dwCount);
			oPD.Caption = Language.GetLang("LANG_ADDING");
			oPD.Show(3);
			VOGUIClasses.Functions.ApplicationExec(1);
			OrderOccurrenceAccumulatedToInclude oO;
			for (i = 1; i <= dwCount; i++) {
				// Each element is saved whether or not its checkbox was ticked; the ticked state
				// is the Include flag that OrderChooseAOWin copies onto the row.
				oO = (OrderOccurrenceAccumulatedToInclude)__Usual.ToObject(oOccurrences[(int)i - 1]);
				oO.Save();
				oPD.AppendProgress((string)XSharp.RT.Functions.IVarGet(oO.Item, "tenderarticlename"));
				// Position moves to i after each save, so it reaches dwCount, the top of the
				// range, on the last row.
				oPD.Position = (int)i;
				VOGUIClasses.Functions.ApplicationExec(1);
			}
			// Refresh runs while the progress dialog is still open, and the dialog is closed only
			// after the list is reloaded.
			Refresh();
			oPD.EndDialog(1);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] a) {
		if (((Order)oItem).Locked) {
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ORDER_IS_LOCKED"), Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"), this);
			return;
		}
		// The base delete is reached only for an unlocked order.
		base.Delete();
	}

	/// <summary>
	/// The passed record is ignored and the selected row is opened instead, which is why
	/// DoOpenMenuCommand can pass null.
	/// </summary>
	public override void DoOpen(DBRecord oItem) {
		this.OpenOfferedArticleSpesification();
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DoOpenMenuCommand(params __Usual[] a) {
		DoOpen(null);
	}

	/// <summary>
	/// The five column arrays are parallel, with eleven entries each, so entry n of each describes
	/// column n. Price gets type "Price" and Quantity gets "I". They must all be filled before
	/// BuildListView runs.
	/// </summary>
	public OrderAOWin(__Usual oOwner, __Usual oProject, EquipmentListType oListType)
		: base(oOwner, oProject, __Usual._NIL, __Usual._NIL, oListType) {
		this.aListViewColumFields = new __Array(new __Usual[] {
			FieldColumn("TenderArticleNumber"),
			FieldColumn("TenderArticleName"),
			FieldColumn("TenderArticleBimId"),
			FieldColumn("ModelNo"),
			FieldColumn("Name"),
			FieldColumn("ModelName"),
			FieldColumn("CurrencyCalculatedPrice"),
			FieldColumn("BudgetGroup"),
			FieldColumn("Responsibility"),
			"Quantity",
			FieldColumn("PartOfArticleNumber")
		});
		this.aListViewColumNames = new __Array(new __Usual[] {
			Language.GetLang("LANG_ARTICLE_NO") + ":",
			Language.GetLang("LANG_NAME") + ":",
			Language.GetLang("LANG_BIM_ID") + ":",
			Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":",
			Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":",
			Language.GetLang("LANG_MODEL") + ":",
			Language.GetLang("LANG_UNIT_PRICE") + "(" + this.oProject.AppData.DefaultCurrency + "):",
			Language.GetLang("LANG_BUDGETGROUP") + ":",
			Language.GetLang("LANG_RESPONSIBILITY") + ":",
			Language.GetLang("LANG_QUANTITY") + ":",
			Language.GetLang("LANG_SUB_COMPONENT_OF") + ":"
		});
		this.aListViewColumWidth = new __Array(new __Usual[] { 12, 15, 12, 10, 10, 10, 12, 12, 8, 9, 10 });
		this.aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "Price", "", "", "I", "" });
		this.BuildListView();

		// The context menu gets the open command as its default item, followed by properties and
		// delete.
		oListView.ContextMenu = new __Usual(new ContextMenu(__Usual._NIL, oProject, 4, 3));

		XSharp.RT.Functions.Send(oListView.ContextMenu, "AddAID", IDF_OPENORDER);
		XSharp.RT.Functions.Send(oListView.ContextMenu, "AddItem", Language.GetLang("LANG_OPEN_OFFERED_ARTICLE"), new __Symbol("OPENOFFEREDARTICLE"), 3, true);
		XSharp.RT.Functions.Send(oListView.ContextMenu, "SetDefault", IDF_OPENORDER);
		XSharp.RT.Functions.Send(oListView.ContextMenu, "AddAID", MI_VIEWPROPERTIES);
		XSharp.RT.Functions.Send(oListView.ContextMenu, "AddAID", MI_DELETE);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oME" })]
	public override __Usual MenuInit(params __Usual[] a) {
		// Takes the first argument if one was passed, otherwise NIL, so an empty call leaves the
		// menu untouched.
		__Usual oME = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;

		if (!XSharp.RT.Functions.Empty(oME)) {
			_Menu oMenu = (_Menu)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oME), "Menu"));
			if (oMenu != null) {
				oMenu.EnableItem(MI_VIEWPROPERTIES);
				oMenu.EnableItem(1206);
				// Delete is enabled only while at least one row is selected; properties is enabled
				// unconditionally.
				if (this.SelectedCount > 0) {
					oMenu.EnableItem(MI_DELETE);
				} else {
					oMenu.DisableItem(MI_DELETE);
				}
			}
		}

		return __Usual._NIL; // nil == false
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void OpenOfferedArticle(params __Usual[] a) {
		OrderOccurrenceAccumulated oOccurrenceAccumulated;

		// With no selected row the method returns silently; otherwise the record is cast to
		// OrderOccurrenceAccumulated and its OfferedArticle is opened.
		DBRecord oItem = this.GetSelectedDBRecord();

		if (oItem == null) {
			return;
		}

		oOccurrenceAccumulated = (OrderOccurrenceAccumulated)oItem;

		new OfferedArticleDetailViewWindowStarter().Start(oProject, oOccurrenceAccumulated.OfferedArticle, this);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void OpenOfferedArticleSpesification(params __Usual[] a) {
		OrderOccurrenceAccumulated oOccurrenceAccumulated;
		DBRecord oItem = this.GetSelectedDBRecord();

		if (oItem == null) {
			return;
		}

		oOccurrenceAccumulated = (OrderOccurrenceAccumulated)oItem;

		// Same selection handling as OpenOfferedArticle, but opens the specification window
		// instead of the detail view.
		new OfferedArticleSpesificationWindowStarter().Start(oProject, oOccurrenceAccumulated.OfferedArticle, this, true, false, String.Empty);
	}
}
