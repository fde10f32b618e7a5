/*
 * Lists the price corrections of an offered article and edits each one in a generated dialog. Load
 * sets the article and fills the list from GetPriceCorrections. AddMenuCommand starts a new
 * correction through AddPriceCorrection, and DoOpen opens an existing one. Both go through
 * EditPriceCorrection, which binds amount, currency and comment fields to the record and sends
 * NOTIFY to the owner when the dialog returns 1.
 */
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

public class PriceCorrectionListWindow : DBRecordListWindow
{
	protected OfferedArticle oOfferedArticle;

	/// <summary>
	/// PriceCorrectionListWindow(oOwner, oProject): the price corrections of an offered article
	/// (amount, currency, comment); its menu adds and opens them. Load sets the article.
	/// </summary>
	public PriceCorrectionListWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
		ContextMenu oMenu;
		this.aListViewColumFields = new __Array(new __Usual[] { "Value", "Currency", "Comment" });
		this.aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_AMOUNT") + ":", Language.GetLang("LANG_CURRENCY") + ":", Language.GetLang("LANG_COMMENT") + ":" });
		this.aListViewColumWidth = new __Array(new __Usual[] { 10, 8, 30 });
		this.aListViewColumType = new __Array(new __Usual[] { "Price", "", "" });
		this.BuildListView();
		oMenu = new ContextMenu(new __Array(new __Usual[0]), new __Usual(oProject), 4, 1);
		oMenu.AddItem(Language.GetLang("LANG_ADD"), new __Symbol("AddMenuCommand"), 1, true);
		oMenu.AddItem(Language.GetLang("LANG_PROPERTIES"), new __Symbol("PropertiesMenuCommand"), 1, true);
		oListView.ContextMenu = new __Usual(oMenu);
	}

	public virtual void AddMenuCommand(params __Usual[] _args)
	{
		PriceCorrection oPC;

		// If AddPriceCorrection returns null, EditPriceCorrection logs it and returns null, so
		// nothing is added to the list.
		oPC = this.EditPriceCorrection(oOfferedArticle.AddPriceCorrection());

		if (oPC != null)
		{
			base.Add(oPC);

			if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), "NOTIFY"))
			{
				XSharp.RT.Functions.Send(this.Owner, new __Symbol("NOTIFY"), new __Symbol("UPDATE"), new __Usual(oPC));
			}
		}
	}

	public override void DoOpen(DBRecord oItem)
	{
		if (this.EditPriceCorrection((PriceCorrection)oItem) != null)
		{
			this._UpdateItem(oItem, new __Symbol("UPDATE"));
		}
	}

	public virtual PriceCorrection EditPriceCorrection(PriceCorrection oPC)
	{
		DynamicDrawerDBRecordDialog oDOPW;
		DynamicGUIDrawer oGUI;
		GUIElementDBItemContainer oGDRI;

		if (oPC == null)
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Empty price correction object. Not editing");
			return null;
		}

		oGUI = new DynamicGUIDrawer();
		oGDRI = new GUIElementDBItemContainer();

		// Each bind ties a GUI element's VALUE or TEXTVALUE property to the record's VALUE,
		// CURRENCY or COMMENT field.
		oGUI.Add(new __Usual[] { Language.GetLang("LANG_AMOUNT"),
			oGDRI.bind(new __Usual(new GUIElementNumeric(
				__Usual._NIL, __Usual._NIL, new __Usual(new priceFieldSpec())
				))
				, new __Symbol("VALUE"), new __Symbol("VALUE")) });

		oGUI.Add(new __Usual[] { Language.GetLang("LANG_CURRENCY"),
			oGDRI.bind(new __Usual(new GUIElementComboBox(
				oProject.VOAppData.Currencies, 4))
				, new __Symbol("TEXTVALUE"), new __Symbol("CURRENCY")) });

		oGUI.Add(new __Usual[] { Language.GetLang("LANG_COMMENT"),
			oGDRI.bind(new __Usual(new GUIElementMultiLine(new __Array(new __Usual[] { 140, 4 }), 2))
				, new __Symbol("TEXTVALUE"), new __Symbol("COMMENT")) });

		// The dialog is given the record itself, so bound edits land on oPC. Any result other than
		// 1 returns null, which tells callers to skip their list updates.
		oDOPW = new DynamicDrawerDBRecordDialog(this, oGUI, oGDRI, oPC, Language.GetLang("LANG_PRICE_CORRECTION"));
		oDOPW.Show();
		if (oDOPW.Result == 1)
		{
			// NOTIFY is sent only if the owner has that method, and it carries UPDATE and the
			// edited record.
			if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), "NOTIFY"))
			{
				XSharp.RT.Functions.Send(this.Owner, new __Symbol("NOTIFY"), new __Symbol("UPDATE"), new __Usual(oPC));
			}

			return oPC;
		}

		return null;
	}

	public virtual bool Load(OfferedArticle oItem)
	{
		oOfferedArticle = oItem;

		// This replaces the whole item list with the corrections of the new article.
		aItems = oOfferedArticle.GetPriceCorrections();

		this.RefreshListView();

		return true;
	}

	public virtual void PropertiesMenuCommand(params __Usual[] _args)
	{
		this.DoOpen(this.GetSelectedDBRecord());
	}
}
