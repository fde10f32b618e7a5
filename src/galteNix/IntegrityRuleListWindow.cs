/*
 * Opens and runs the list of rules stored in rfp_article_constraint.
 * IntegrityRuleListWindowStarter.Start refuses to open when the room manager has no level names;
 * otherwise it hands BuildWindow to VulcanDialogService, which creates the window with the parent
 * handle as owner. The window fills its list view from a query and opens IntegretyRuleEditWindow
 * for new rules, refreshing when that window sends RULECHANGED. It also deletes the selected row
 * by id and runs the selected rule through RuleRunDialog and RuleRunWindowDialog.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class IntegrityRuleListWindowStarter
{

	protected Project oProject;

	/// <summary>
	/// This factory reads oProject, so Start must set it before the dialog service calls it.
	/// </summary>
	public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
	{
		return new IntegrityRuleListWindow((__Usual)oParentPointer, oProject);
	}

	public virtual void Start(Project oProject)
	{
		this.oProject = oProject;

		// Kolla så att det finns något i property LevelNames
		if (Empty(IVarGet(oProject.RoomManager, "LevelNames")))
		{
			// Without level names no dialog opens: the message is shown and Start returns.
			InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED"), Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
			return ;
		}
		VulcanDialogService.ShowDialog(BuildWindow);
	}
}

public partial class IntegrityRuleListWindow : ListWindow, IVulcanDialog
{
	private static readonly __Symbol symId = new __Symbol("ID");

	protected Project oProject;
	private EventHandler<int> eDialogClosingEvent;

	/// <summary>
	/// IntegrityRuleListWindow(oOwner, oProject): the rules that pair a room requirement field
	/// with an article field, with Add, Properties (run) and Remove.
	/// </summary>
	public IntegrityRuleListWindow(__Usual oOwner, Project oProject)
		: base(__Usual.ToObject(oOwner))
	{
		this.oProject = oProject;
		this.Caption = Languages.Language.GetLang("LANG_INTEGRITY_RULES");
		// The four arrays are parallel, one entry per column: query field names, headers, widths
		// and types, six entries each.
		aListViewColumFields = new __Array(new __Usual[] { "id", "rfp_field", "operator", "article_field", "lang_count_down", "severity" });
		aListViewColumNames = new __Array(new __Usual[] {
			"ID", Languages.Language.GetLang("LANG_RFP") + ":", Languages.Language.GetLang("LANG_OPERATOR") + ":",
			Languages.Language.GetLang("LANG_ARTICLE") + ":", Languages.Language.GetLang("LANG_COUNT_DOWN") + ":", Languages.Language.GetLang("LANG_SEVERITY") + ":" });
		aListViewColumWidth = new __Array(new __Usual[] { 5, 25, 8, 25, 8, 8 });
		aListViewColumType = new __Array(new __Usual[] { "N", "", "", "", "", "N" });
		BuildListView();
		ContextMenu oMenu = new ContextMenu(__Usual._NIL, new __Usual(oProject), 888, 888);
		oMenu.AddItem(Languages.Language.GetLang("LANG_ADD"), new __Symbol("ADD"), 888, true);
		oMenu.AddItem(Languages.Language.GetLang("LANG_REMOVE"), new __Symbol("REMOVE"), 888, true);
		// The menu's ADD and REMOVE symbols reach the Add and Remove methods below.
		oListView.ContextMenu = new __Usual(oMenu);
		// The list is filled once here. Later fills come from RuleChanged and Remove.
		RefreshListView();
	}
	public virtual EventHandler<int> DialogClosingEvent
	{
		get
		{
			return eDialogClosingEvent;
		}
		set
		{
			 eDialogClosingEvent = value;
		}

	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Add(params __Usual[] aArgs)
	{
		ShowWaitCursor();
		// The edit window gets this list as its notify window, so saving there calls RuleChanged
		// here.
		new IntegretyRuleEditWindow(this, oProject).Show();
		ShowNormalCursor();
	}


	public virtual void Focus()
	{
		SetFocus();
	}


	public virtual unsafe IntPtr GetHandle()
	{
		return (IntPtr)Handle();
	}


	public virtual string GetCaption()
	{
		return Caption;
	}

	/// <summary>
	/// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
	/// </summary>
	public override __Usual Destroy(params __Usual[] aArgs)
	{
		if (eDialogClosingEvent != null)
		{
			eDialogClosingEvent.Invoke(this, 0);
		}
		return base.Destroy();
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { "nResult" })]
	public virtual __Usual EndDialog(params __Usual[] aArgs)
	{
		return true;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override __Usual ListViewMouseButtonDoubleClick(params __Usual[] aArgs)
	{
		Properties();
		return __Usual._NIL;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override __Usual OnReturnKeyDown(params __Usual[] aArgs)
	{
		Properties();
		return __Usual._NIL;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Properties(params __Usual[] aArgs)
	{
		ListViewItem oItem = GetSelectedItem();
		if (Empty(oItem))
		{
			return ;
		}
		// The ID column text becomes the rule id through Val, so "12" gives 12.
		int lId = (int)Val(oItem.GetText(symId));
		RuleObject oRule = new RuleObject(lId, oProject);
		RuleRunDialog oRunDialog = new RuleRunDialog(this, oRule);
		// The run window opens only when the dialog's Result is 1. It is shown before CheckProject
		// gets the id and the dialog's lReverse choice.
		if (oRunDialog.Result == 1)
		{
			RuleRunWindowDialog oRunWindow = new RuleRunWindowDialog(this, oProject);
			oRunWindow.Show();
			oRunWindow.CheckProject(lId, oRunDialog.lReverse);
		}

	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void RefreshListView(params __Usual[] aArgs)
	{
		ShowWaitCursor();
		// The two placeholders fill the CASE in order, so true shows the LANG_YES text and
		// anything else, NULL included, shows the LANG_ANSWER_NO text. The id, operator and
		// severity column fields must come from *.
		SQLQuery oQR = new SQLQuery("SELECT get_rfp_field_name(rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no) as rfp_field, get_article_field_name(article_flag_no, article_group_no, article_group_element_no, article_field_no) as article_field, (CASE WHEN count_down=TRUE THEN ? ELSE ? END) AS lang_count_down, * FROM rfp_article_constraint ORDER BY id", new __Array(new __Usual[] { Languages.Language.GetLang("LANG_YES"), Languages.Language.GetLang("LANG_ANSWER_NO") }), false);
		// On failure the query is closed and the list keeps its old rows.
		if (!oQR.Success)
		{
			oQR.Close();
			ShowNormalCursor();
			return ;
		}
		ShowNormalCursor();
		FillListView(oQR);
		oQR.Close();
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Remove(params __Usual[] aArgs)
	{
		ShowWaitCursor();
		ListViewItem oItem = GetSelectedItem();
		if (Empty(oItem))
		{
			ShowNormalCursor();
			return ;
		}
		int lId = (int)Val(oItem.GetText(symId));
		// The row is deleted at once with no confirmation. The query is closed without checking
		// its success before the list is refreshed.
		new SQLQuery("DELETE FROM rfp_article_constraint WHERE id=?", new __Array(new __Usual[] { lId }), false).Close();
		RefreshListView();
		ShowNormalCursor();
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void RuleChanged(params __Usual[] aArgs)
	{
		// IntegretyRuleEditWindow sends this after it saves a rule.
		RefreshListView();
	}
}
