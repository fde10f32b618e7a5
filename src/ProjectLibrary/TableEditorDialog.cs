using XSharp;
using static XSharp.RT.Functions;

using VO;
using Library;
using Torvoza.Galtenix.Classes;

using Languages;

/// <summary>
/// A modal dialog editing the rows of one table (cTableName): the list shows the columns
/// aListViewColumFields (captions aListViewColumNames, widths aListViewColumWidth, "N" types in
/// aListViewColumType right-aligned) of "SELECT ... FROM cTableName" + cOrderField, and each entry
/// {symbol, caption} of aButtons is a button that calls the dialog's method of that name. Rows are
/// added and edited through a DynamicGUIDialog of the columns' names, aColumnTypes and aColumnWidth.
/// The subclass sets these in InitializeSettings(oItem).
/// </summary>
public class TableEditorDialog : ResizableDialog
{
	private const int DialogWidth = 520;
	private const int DialogHeight = 360;
	private const int ButtonWidth = 130;

	/// <summary>The list value that keeps a row's place in the table, so an edit or delete hits only that row.</summary>
	private static readonly __Symbol RowIdField = new __Symbol("ROW_CTID");

	protected Project oProject;
	protected string cTableName = "";
	protected string cOrderField = "";
	protected __Array aListViewColumFields;
	protected __Array aListViewColumNames;
	protected __Array aListViewColumWidth;
	protected __Array aListViewColumType;
	protected __Array aColumnTypes;
	protected __Array aColumnWidth;
	protected __Array aButtons;
	protected FastSortListView oListView;

	/// <summary>
	/// TableEditorDialog(oOwner, oProject, oItem): InitializeSettings(oItem) names the table and its
	/// columns, then the list and the buttons are drawn and the rows read.
	/// </summary>
	public TableEditorDialog(object oOwner, Project oProject, DBItem oItem)
		: base(oOwner is __Usual uOwner ? __Usual.ToObject(uOwner) : oOwner, "IDD_DEFDLG", true)
	{
		this.oProject = oProject;
		this.Size = new Dimension(DialogWidth, DialogHeight);
		this.InitializeSettings(oItem);

		oListView = new FastSortListView(this, -1, new Point(5, 5), new Dimension(DialogWidth - ButtonWidth - 25, DialogHeight - 45), 0x0001 | 0x0008);
		for (uint n = 1; n <= ALen(aListViewColumNames); n++)
		{
			ListViewColumn oCol = new ListViewColumn();
			oCol.NameSym = String2Symbol((string)aListViewColumFields[(int)n - 1]);
			oCol.Caption = aListViewColumNames[(int)n - 1];
			oCol.Width = aListViewColumWidth[(int)n - 1];
			if (ALen(aListViewColumType) >= n && aListViewColumType[(int)n - 1] == (__Usual)"N")
			{
				oCol.Alignment = 1;
			}
			oListView.AddColumn(oCol);
		}

		// One button a row on the right, in the order of aButtons.
		for (uint n = 1; n <= ALen(aButtons); n++)
		{
			__Array aButton = (__Array)aButtons[(int)n - 1];
			PushButton oPB = new PushButton(this, 100 + (int)n, new Point(DialogWidth - ButtonWidth - 10, 5 + ((int)n - 1) * 30), new Dimension(ButtonWidth, 24), aButton[1]);
			oPB.HyperLabel = new HyperLabel((__Symbol)aButton[0], aButton[1], "", "");
		}

		this.RefreshListView();
	}

	/// <summary>Names the table, its columns, the filter (cOrderField) and the buttons for oItem.</summary>
	protected virtual void InitializeSettings(DBItem oItem)
	{
	}

	/// <summary>The column values entered in a new-row dialog go into a new row.</summary>
	public virtual void Add(params __Usual[] a)
	{
		DynamicGUIDialog oChangeDialog = new DynamicGUIDialog(new __Usual(this), 1, Language.GetLang("LANG_ADD"), aListViewColumNames, aColumnTypes, (__Array)null, true, aColumnWidth);
		oChangeDialog.Show();
		if (oChangeDialog.Result == 1)
		{
			SQLQuery oQ = new SQLQuery("INSERT INTO " + cTableName + " (" + this._FieldList(", ") + ") VALUES (" + this._Placeholders() + ")", oChangeDialog.Values, false);
			oQ.Close();
			this.RefreshListView();
		}
	}

	/// <summary>The selected row is deleted.</summary>
	public virtual void Remove(params __Usual[] a)
	{
		ListViewItem oLVI = oListView.GetSelectedItem();
		if (oLVI == null)
		{
			return;
		}
		SQLQuery oQ = new SQLQuery("DELETE FROM " + cTableName + " WHERE ctid = ?::tid", new __Array(new __Usual[] { oLVI.GetValue(RowIdField) }), false);
		oQ.Close();
		this.RefreshListView();
	}

	/// <summary>The selected row's values are edited in a dialog that shows them, and saved on OK.</summary>
	public virtual void Properties(params __Usual[] a)
	{
		ListViewItem oLVI = oListView.GetSelectedItem();
		if (oLVI == null)
		{
			return;
		}
		__Array aDefault = new __Array();
		for (uint n = 1; n <= ALen(aListViewColumFields); n++)
		{
			AAdd(aDefault, oLVI.GetValue(String2Symbol((string)aListViewColumFields[(int)n - 1])));
		}
		DynamicGUIDialog oChangeDialog = new DynamicGUIDialog(new __Usual(this), 1, Language.GetLang("LANG_EDIT"), aListViewColumNames, aColumnTypes, aDefault, true, aColumnWidth);
		oChangeDialog.Show();
		if (oChangeDialog.Result == 1)
		{
			__Array aValues = oChangeDialog.Values;
			AAdd(aValues, oLVI.GetValue(RowIdField));
			SQLQuery oQ = new SQLQuery("UPDATE " + cTableName + " SET " + this._FieldList(" = ?, ") + " = ? WHERE ctid = ?::tid", aValues, false);
			oQ.Close();
			this.RefreshListView();
		}
	}

	/// <summary>Reads the rows afresh into the list.</summary>
	public virtual void RefreshListView(params __Usual[] a)
	{
		oListView.DeleteAll();
		SQLQuery oQ = new SQLQuery("SELECT ctid::text AS row_ctid, " + this._FieldList(", ") + " FROM " + cTableName + cOrderField, null, false);
		while (oQ.Success && !oQ.EOF)
		{
			ListViewItem oLVI = new ListViewItem();
			for (uint n = 1; n <= ALen(aListViewColumFields); n++)
			{
				__Symbol sField = String2Symbol((string)aListViewColumFields[(int)n - 1]);
				__Usual uData = oQ.FieldGetByName((string)aListViewColumFields[(int)n - 1]);
				if (ALen(aListViewColumType) >= n && aListViewColumType[(int)n - 1] == (__Usual)"N")
				{
					oLVI.SetText(Library_XSharp.Functions.FormatNumberString(uData), sField);
				}
				else
				{
					oLVI.SetText(Library_XSharp.Functions.FromDBToString(uData), sField);
				}
				oLVI.SetValue(uData, sField);
			}
			oLVI.SetValue(oQ.FieldGetByName("row_ctid"), RowIdField);
			oListView.AddItem(oLVI);
			oQ.Skip(1);
		}
		oQ.Close();
	}

	private string _FieldList(string cSeparator)
	{
		string cList = "";
		for (uint n = 1; n <= ALen(aListViewColumFields); n++)
		{
			cList += (n > 1 ? cSeparator : "") + (string)aListViewColumFields[(int)n - 1];
		}
		return cList;
	}

	private string _Placeholders()
	{
		string cList = "";
		for (uint n = 1; n <= ALen(aListViewColumFields); n++)
		{
			cList += (n > 1 ? ", " : "") + "?";
		}
		return cList;
	}
}
