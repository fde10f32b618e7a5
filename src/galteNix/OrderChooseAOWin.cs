/*
 * Lists an order's occurrences to include with a checkbox per row, for use inside the choose
 * dialog. Load takes the rows from the order's OccurrencesToInclude. Each checkbox is tied to the
 * row's Include field. When a checkbox change alters Include on the selected row, the owner is
 * sent AggregatedOccurrenceChanged with that row, so it can reload its second list.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Domain;
using Languages;

public class OrderChooseAOWin : PurchaseArticleOccurrenceWindow {

	/// <summary>
	/// Same column spec builder as in OrderAOWin: {2, #ITEM, cName}.
	/// </summary>
	private static __Usual FieldColumn(string cName) {
		return new __Array(new __Usual[] { 2, new __Symbol("ITEM"), cName });
	}

	/// <summary>
	/// Sets every row's checkbox to l and copies the new state into that row's Include flag. It
	/// does nothing when the list has no checkboxes or no columns. The row object is read back from
	/// the value stored under column 1's name symbol.
	/// </summary>
	public override void _SelectAll(bool l) {
		VO.ListView oL;
		uint dn, dnc;
		VO.ListViewColumn oC;

		oL = this.oListView;

		if (!oL.CheckBoxes || oL.ColumnCount == (__Usual)0) {
			return;
		}

		dnc = (uint)oL.ItemCount;

		oC = (VO.ListViewColumn)__Usual.ToObject(this.oListView.GetColumn(1));

		for (dn = 1; dn <= dnc; dn++) {
			VO.ListViewItem oLVI;
			oLVI = (VO.ListViewItem)__Usual.ToObject(oL.GetItemAttributes(dn));
			if (oLVI != null) {
				oLVI.Checked = l;
				OrderOccurrenceAccumulatedToInclude oO;
				oO = (OrderOccurrenceAccumulatedToInclude)__Usual.ToObject(oLVI.GetValue(oC.NameSym));
				oO.Include = oLVI.Checked;
				// The owner is told only about the selected row, since that is the one whose room
				// occurrences it shows.
				if (oLVI.Selected) {
					XSharp.RT.Functions.Send(this.Owner, "AggregatedOccurrenceChanged", new __Usual(oO));
				}
				// Writing the item back is what makes the changed checkbox appear in the list.
				oL.SetItemAttributes(new __Usual(oLVI));
			}
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] a) {
	}

	/// <summary>
	/// Differs from OrderAOWin in its last column, QuantityOption with type "I", and in switching
	/// checkboxes on, bound to Include, before BuildListView.
	/// </summary>
	public OrderChooseAOWin(__Usual oOwner, __Usual oProject, EquipmentListType oListType)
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
			"QuantityOption"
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
			Language.GetLang("LANG_OPTION") + ":"
		});
		this.aListViewColumWidth = new __Array(new __Usual[] { 12, 15, 12, 10, 10, 10, 12, 12, 8, 9, 9 });
		this.aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "Price", "", "", "I", "I" });
		this.EnableCheckBoxes();
		this.cCheckBoxValueField = "Include";
		oListView.SetExStyle(512, true);
		this.BuildListView();
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual ListViewItemChanged(params __Usual[] a) {
		__Usual oEvent;
		oEvent = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
		base.ListViewItemChanged(oEvent);

		VO.ListViewItem oLVI;
		oLVI = (VO.ListViewItem)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ListViewItem"));

		VO.ListViewColumn oC;

		oC = (VO.ListViewColumn)__Usual.ToObject(this.oListView.GetColumn(1));

		if (oLVI != null) {

			OrderOccurrenceAccumulatedToInclude oO;
			oO = (OrderOccurrenceAccumulatedToInclude)__Usual.ToObject(oLVI.GetValue(oC.NameSym));
			if ((__Usual)oO.Include != oLVI.Checked) {
				oO.Include = oLVI.Checked;
				if (oLVI.Selected) {
					XSharp.RT.Functions.Send(this.Owner, "AggregatedOccurrenceChanged", new __Usual(oO));
				}
			}

		}

		return __Usual._NIL; // nil == false
	}

	/// <summary>
	/// Returns early when the same order is already loaded, unless lForceReload is set. The dialog
	/// forces a reload after the owner restriction changes, because the order object itself stays
	/// the same.
	/// </summary>
	public override bool Load(DBItem oItem, bool lForceReload) {
		if (this.oItem != null && !lForceReload && (object)this.oItem == (object)oItem) {
			return true;
		}
		Library_XSharp.Functions.ShowWaitCursor();

		this.oItem = oItem;
		Order oO = (Order)oItem;

		// Uses the order's OccurrencesToInclude array directly as the list items; this is the
		// array the dialog's Occurrences returns.
		this.aItems = oO.OccurrencesToInclude;
		this.Caption = Language.GetLang("LANG_OCCURRENCES") + " - " + oItem.Name;
		this.RefreshListView();
		Library_XSharp.Functions.ShowNormalCursor();

		return true;
	}
}
