using XSharp;
using XSharp.Internal;
using VO;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class NewOfferedArticleDialog : DialogWindow
{
	private const int SHOW_MODAL = 3;

	protected Project oProject;
	protected GUIElementDBItemContainer oContainer;
	protected GUIElementButton oArticleButton;

	/// <summary>
	/// NewOfferedArticleDialog(oOwner, oProject, oOfferedArticle): the planned (tender) article and
	/// the supplier's data of a new offered article over OK and Cancel; OK writes the form into the
	/// article (the caller saves it).
	/// </summary>
	public NewOfferedArticleDialog(__Usual oOwner, __Usual oProject, __Usual oOfferedArticle)
		: base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
	{
		const int nMargin = 10;
		this.oProject = (Project)__Usual.ToObject(oProject);
		OfferedArticle oOA = (OfferedArticle)__Usual.ToObject(oOfferedArticle);
		this.Caption = Language.GetLang("LANG_OFFERED_ARTICLE");
		oContainer = new GUIElementDBItemContainer();
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		oArticleButton = new GUIElementButton("ChoosePlannedArticle", 1);
		oDrawer.Add(Language.GetLang("LANG_ARTICLE"), new __Usual(oContainer.bindOnlyRead(oArticleButton, new __Symbol("TextValue"), new __Symbol("TenderArticleNumber"))));
		oDrawer.Add(Language.GetLang("LANG_SUPPLIER_ARTICLE_NO"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("ModelNo"))));
		oDrawer.Add(Language.GetLang("LANG_SUPPLIERS_MODEL_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("Name"))));
		oDrawer.Add(Language.GetLang("LANG_MODEL"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("ModelName"))));
		oDrawer.Add(Language.GetLang("LANG_MANUFACTURE"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("Fabricate"))));
		oDrawer.Add(Language.GetLang("LANG_UNIT_PRICE"), new __Usual(oContainer.bind(new GUIElementNumeric(__Usual._NIL, __Usual._NIL, new __Usual(new priceFieldSpec())), new __Symbol("Value"), new __Symbol("Price"))));
		oDrawer.Add(Language.GetLang("LANG_COMMENT"), new __Usual(oContainer.bind(new GUIElementMultiLine(new __Array(new __Usual[] { 140, 4 }), 2), new __Symbol("TextValue"), new __Symbol("Comment"))));
		this.Size = new Dimension(420, 330);
		BoundingBox oBB = oDrawer.Draw(new __Usual(this), new __Usual(new Point(nMargin, this.CanvasArea.Top - nMargin)));
		oContainer.Item = oOA;
		int nButtonY = oBB.Bottom - 30 - nMargin;
		var oOKButton = new PushButton(this, 1, new Point(this.CanvasArea.Width - 190, nButtonY), new Dimension(80, 24), Language.GetLang("LANG_OK"));
		oOKButton.HyperLabel = new HyperLabel(new __Symbol("OK"), Language.GetLang("LANG_OK"));
		var oCancelButton = new PushButton(this, 2, new Point(this.CanvasArea.Width - 100, nButtonY), new Dimension(80, 24), Language.GetLang("LANG_CANCEL"));
		oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Language.GetLang("LANG_CANCEL"));
	}

	public virtual OfferedArticle OfferedArticle
	{
		get
		{
			return (OfferedArticle)oContainer.Item;
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void Cancel(params __Usual[] args)
	{
		this.EndDialog(0);
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void ChoosePlannedArticle(params __Usual[] args)
	{
		ArticleChooseDialog oArticleDialog;
		Article oArticle;
		OfferedArticle oOA;

		// Only articles with permission 2 or lower can be chosen.
		oArticleDialog = new ArticleChooseDialog(this, oProject, false, "article_permission <= 2");

		ShowNormalCursor();
		oArticleDialog.Show(SHOW_MODAL);
		ShowWaitCursor();
		if (oArticleDialog.Result == 1)
		{
			oArticle = (Article)oArticleDialog.ChoosenItem;
			if (!Empty(oArticle))
			{
				oOA = (OfferedArticle)oContainer.Item;
				oOA.ArticleId = oArticle.ID;
				// The tender article is rebuilt for the new article id so that the two stay
				// matched.
				oOA.TenderArticel = new TenderArticle(oProject, oArticle.ID, __Usual._NIL, true);
				oArticleButton.Control.TextValue = oArticle.ArticleNumber;
			}
		}

		ShowNormalCursor();
	}

	/// <summary>Clear button method for the planned article choose</summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual void ClearChoosePlannedArticle(params __Usual[] args)
	{
		// Clearing resets only the button's value and text; the offered article keeps any article
		// id it already has.
		oArticleButton.Control.Value = 0;
		oArticleButton.Control.TextValue = "";
	}

	/// <summary>Ok button method on the dialog - store the form input</summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual void OK(params __Usual[] args)
	{
		// The form bindings are written into the offered article before the dialog closes with
		// result 1.
		oContainer._SaveBindings();

		this.EndDialog(1);
	}
}
