using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;

/// <summary>
/// The column editor of a record list (DBRecordListWindow2): a check list of the columns the user
/// may see, checked where shown. Fixed columns (include option 2) can't be unchecked. OK (result 1)
/// writes the choice into the columns' ShowCol, Reset (result 2) leaves them for the list to reset,
/// Cancel (result 0) changes nothing.
/// </summary>
public class DBRecordListColumnEditor : DialogWindow
{
	protected Project oProject;
	protected __Array aColumns;
	protected ListView oColumnList;
	protected PushButton oOKButton;
	protected PushButton oResetButton;
	protected PushButton oCancelButton;

	public DBRecordListColumnEditor(Window oOwner, Project oProject, __Array aColumns) : base(oOwner, "IDD_DEFDLG", true)
	{
		this.oProject = oProject;
		this.aColumns = aColumns ?? new __Array(new __Usual[0]);
		Caption = Languages.Language.GetLang("LANG_COLUMNS");
		Size = new Dimension(320, 400);

		oColumnList = new ListView(this, 100, new Point(10, 60), new Dimension(290, 320));
		oColumnList.CheckBoxes = true;
		ListViewColumn oLVC = new ListViewColumn();
		oLVC.NameSym = String2Symbol("COLUMN");
		oLVC.Caption = Languages.Language.GetLang("LANG_NAME");
		oLVC.Width = 280;
		oColumnList.AddColumn(oLVC);
		uint nCount = ALen(this.aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(this.aColumns[(int)i - 1]);
			if (oCol.PermissionGroup != 0 && oProject != null && oProject.User != null && !oProject.User.HasPermission(oCol.PermissionGroup, 1))
			{
				continue;
			}
			ListViewItem oLVI = new ListViewItem();
			oLVI.SetText(oCol.Name, oLVC.NameSym);
			oLVI.SetValue(new __Usual(oCol), oLVC.NameSym);
			oLVI.Checked = oCol.ShowCol;
			oColumnList.AddItem(new __Usual(oLVI));
		}

		oOKButton = new PushButton(this, 101, new Point(10, 15), new Dimension(90, 25), Languages.Language.GetLang("LANG_OK"));
		oResetButton = new PushButton(this, 102, new Point(110, 15), new Dimension(90, 25), Languages.Language.GetLang("LANG_RESET"));
		oCancelButton = new PushButton(this, 103, new Point(210, 15), new Dimension(90, 25), Languages.Language.GetLang("LANG_CANCEL"));
	}

	public override __Usual ButtonClick(params __Usual[] args)
	{
		object oControl = args != null && args.Length > 0 ? __Usual.ToObject(IVarGet(__Usual.ToObject(args[0]), "Control")) : null;
		if (oControl == oOKButton)
		{
			OKButton();
		}
		else if (oControl == oResetButton)
		{
			EndDialog(2);
		}
		else if (oControl == oCancelButton)
		{
			EndDialog(0);
		}
		return __Usual._NIL;
	}

	/// <summary>Writes the checked state into the columns and ends the dialog with result 1.</summary>
	public virtual void OKButton(params __Usual[] args)
	{
		int nItems = oColumnList.ItemCount;
		for (int i = 1; i <= nItems; i++)
		{
			ListViewItem oLVI = oColumnList.GetItemAttributes(i);
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(oLVI.GetValue(String2Symbol("COLUMN")));
			oCol.ShowCol = oCol.IncludeOption == 2 || oLVI.Checked;
		}
		EndDialog(1);
	}
}
