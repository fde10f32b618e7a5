/*
 * Edits an offered article in a two-pane window, with a detail window in pane 1 and dynamic
 * specification tabs in pane 2, drawn through the project's article window cache. Load,
 * QueryClose, Save and SetReadOnly each run the base tab window first and then the detail window,
 * so both panes move together. As an IVulcanDialog it raises DialogClosingEvent with 0 when it is
 * destroyed.
 */
using System;
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Dialogs.Legacy;

public class OfferedArticleSpesificationWindow : DynamicTabWindow, IVulcanDialog
{
	protected OfferedArticleDetailBaseWindow oDetailWindow;
	private EventHandler<int> eDialogClosingEvent;

	/// <summary>
	/// OfferedArticleSpesificationWindow(oOwner, oProject, oListWindow, symType): the offered
	/// article's supplier data (pane 1) over its article specification tabs (pane 2); the type
	/// NoPrice leaves out the price fields and reads the specification without prices.
	/// </summary>
	public OfferedArticleSpesificationWindow(object oOwner, Project oProject, ListWindowCommon oListWindow, __Symbol symType)
		: base(new __Usual(oOwner), oProject)
	{
		if (symType == new __Symbol("NoPrice"))
		{
			oDetailWindow = new OfferedArticleSpesificationDetailNoPriceWindow(this, oProject);
			oFieldDataManager = new OfferedArticleFieldDataLimitedManager(oProject);
		}
		else
		{
			oDetailWindow = new OfferedArticleSpesificationDetailWindow(this, oProject);
			oFieldDataManager = new OfferedArticleFieldDataManager(oProject);
		}
		// The as-cast gives the detail window null when the list window is not a
		// DBRecordListWindowCommon.
		oDetailWindow.oListWindow = oListWindow as DBRecordListWindowCommon;
		oWindowCache = oProject.ArticleWindowCache;
		oTabWindowDrawerProperties = new TabWindowDrawerProperties();
		this.SetPaneClient(oDetailWindow, 1);
		// nPane is set to 2 before DrawDynamicTabDialog, so the tabs are drawn into pane 2.
		nPane = 2;
		this.DrawDynamicTabDialog();
		if (oListWindow != null)
		{
			this.ListWindow = oListWindow;
		}
	}

	public virtual EventHandler<int> DialogClosingEvent
	{
		get { return eDialogClosingEvent; }
		set { eDialogClosingEvent = value; }
	}

	public virtual void Focus()
	{
		this.SetFocus();
	}

	public virtual IntPtr GetHandle()
	{
		return (IntPtr)this.Handle();
	}

	public virtual string GetCaption()
	{
		return this.Caption;
	}

	public override __Usual Destroy(params __Usual[] _args)
	{
		if (eDialogClosingEvent != null)
		{
			eDialogClosingEvent.Invoke(this, 0);
		}
		return base.Destroy();
	}

	public override bool CheckListItemDesc(ListItemDesc oLID)
	{
		return oLID.IncludeItem(2);
	}

	public override bool FillDataSavingFirst(__Usual xIn)
	{
		// QueryClose runs first for every input, before the type checks, even when the input is
		// not handled and false is returned.
		this.QueryClose();

		if (XSharp.RT.Functions.IsInstanceOfUsual(xIn, "OFFEREDARTICLE"))
		{
			return base.FillDataSavingFirst(xIn);
		}
		else if (XSharp.RT.Functions.IsInstanceOfUsual(xIn, "ROOMARTICLEOCCURRENCE"))
		{
			// Room article occurrences and articles are both unwrapped to their OfferedArticle;
			// any other input type returns false.
			return base.FillDataSavingFirst(XSharp.RT.Functions.IVarGet(__Usual.ToObject(xIn), "OfferedArticle"));
		}
		else if (XSharp.RT.Functions.IsInstanceOfUsual(xIn, "ARTICLE"))
		{
			return base.FillDataSavingFirst(XSharp.RT.Functions.IVarGet(__Usual.ToObject(xIn), "OfferedArticle"));
		}

		return false;
	}

	public override bool Load(DBItem oItem, bool lSavingFirst, bool lForceReload)
	{
		bool lRes;
		OfferedArticle oOA;

		lRes = base.Load(oItem, lSavingFirst, lForceReload);

		oOA = (OfferedArticle)oItem;

		// For example, tender number 12 and tender name Chair with an empty Name give the caption
		// "<offered article text>: 12 - Chair", with no brackets.
		this.Caption = Language.GetLang("LANG_OFFERED_ARTICLE") + ": " + oOA.TenderArticleNumber + " - " + oOA.TenderArticleName +
			(!XSharp.RT.Functions.Empty(oOA.Name) ? " (" + oOA.Name + ")" : "");

		oDetailWindow.Caption = this.Caption;
		oDetailWindow.Load(oOA, true);

		oTabDialog.MarkElements = true; 		// Mark changed elements

		return lRes;
	}

	public override __Usual QueryClose(params __Usual[] oE)
	{
		bool lRes;
		__Usual oEvent = (oE != null && oE.Length >= 1) ? oE[0] : __Usual._NIL;

		lRes = (bool)base.QueryClose(oEvent);

		if (lRes)
		{
			// The detail window is asked only when the base agrees, so a refusal from the tabs
			// ends the check there.
			lRes = (bool)oDetailWindow.QueryClose();
		}

		return lRes;
	}

	public override bool Save(params __Usual[] xOptArg)
	{
		// Because && short-circuits, the detail window is saved only after the base save succeeds.
		return base.Save() && oDetailWindow.Save();
	}

	public override void SetReadOnly(bool lValue)
	{
		base.SetReadOnly(lValue);

		oDetailWindow.SetReadOnly(lValue);
	}
}
