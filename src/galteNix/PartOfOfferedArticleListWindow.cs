/*
 * Lists the sub-components of an offered article in supplier number, name and price columns. Load
 * sets the parent article and fills the list from GetSubComponents. Adding and opening both go
 * through NewOfferedArticleDialog, and the record is saved only when the dialog returns 1.
 */
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

public class PartOfOfferedArticleListWindow : DBRecordListWindow
{
	protected OfferedArticle oParentArticle;

	/// <summary>
	/// PartOfOfferedArticleListWindow(oOwner, oProject): the sub-components of an offered article;
	/// its menu adds and opens them through NewOfferedArticleDialog. Load sets the parent article.
	/// </summary>
	public PartOfOfferedArticleListWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
		ContextMenu oMenu;
		this.aListViewColumFields = new __Array(new __Usual[] { "ModelNo", "Name", "Price" });
		this.aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_PRICE") + ":" });
		this.aListViewColumWidth = new __Array(new __Usual[] { 12, 24, 10 });
		this.aListViewColumType = new __Array(new __Usual[] { "", "", "Price" });
		this.BuildListView();
		oMenu = new ContextMenu(new __Array(new __Usual[0]), new __Usual(oProject), 4, 1);
		oMenu.AddItem(Language.GetLang("LANG_ADD"), new __Symbol("AddMenuCommand"), 1, true);
		oMenu.AddItem(Language.GetLang("LANG_PROPERTIES"), new __Symbol("PropertiesMenuCommand"), 1, true);
		oListView.ContextMenu = new __Usual(oMenu);
	}

	public virtual void AddMenuCommand(params __Usual[] _args)
	{
		PartOfOfferedArticle oPOA;
		NewOfferedArticleDialog oNOAD;

		// Load must have run first, because the new part takes its offer and its parent ID from
		// oParentArticle.
		oPOA = new PartOfOfferedArticle(0, oProject, oParentArticle.Offer, null, oParentArticle.ID);

		oNOAD = new NewOfferedArticleDialog(new __Usual(this), new __Usual(oProject), new __Usual(oPOA));
		oNOAD.Show(3);
		if (oNOAD.Result == 1)
		{
			// Save runs before the record joins the list; a cancelled dialog leaves both
			// untouched.
			oPOA.Save();
			base.Add(oPOA);
		}
	}

	public override void DoOpen(DBRecord oItem)
	{
		PartOfOfferedArticle oPOA;
		NewOfferedArticleDialog oNOAD;

		oPOA = (PartOfOfferedArticle)oItem;

		oNOAD = new NewOfferedArticleDialog(new __Usual(this), new __Usual(oProject), new __Usual(oPOA));
		oNOAD.Show(3);
		if (oNOAD.Result == 1)
		{
			oPOA.Save();
			// Only this row is redrawn through _UpdateItem with UPDATE; the list is not reloaded.
			this._UpdateItem(oPOA, new __Symbol("UPDATE"));
		}
	}

	public virtual bool Load(OfferedArticle oItem)
	{
		oParentArticle = oItem;

		// This replaces the whole item list, so rows from a previous parent are dropped.
		aItems = oParentArticle.GetSubComponents();

		this.RefreshListView();

		return true;
	}

	public virtual void PropertiesMenuCommand(params __Usual[] _args)
	{
		this.DoOpen(this.GetSelectedDBRecord());
	}
}
