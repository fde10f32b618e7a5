using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

public class PartOfOfferedArticleListWindow : DBRecordListWindow
{
	protected OfferedArticle oParentArticle;

	public virtual void AddMenuCommand(params __Usual[] _args)
	{
		PartOfOfferedArticle oPOA;
		NewOfferedArticleDialog oNOAD;

		// Load must have set oParentArticle first, because the new record takes its offer and ID.
		oPOA = new PartOfOfferedArticle(0, oProject, oParentArticle.Offer, null, oParentArticle.ID);

		oNOAD = new NewOfferedArticleDialog(new __Usual(this), new __Usual(oProject), new __Usual(oPOA));
		oNOAD.Show(3);
		// The record is saved and listed only when the dialog returns 1.
		if (oNOAD.Result == 1)
		{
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
			this._UpdateItem(oPOA, new __Symbol("UPDATE"));
		}
	}

	public virtual bool Load(OfferedArticle oItem)
	{
		oParentArticle = oItem;

		// The parent's sub-components replace any earlier list items.
		aItems = oParentArticle.GetSubComponents();

		this.RefreshListView();

		return true;
	}

	public virtual void PropertiesMenuCommand(params __Usual[] _args)
	{
		this.DoOpen(this.GetSelectedDBRecord());
	}
}
