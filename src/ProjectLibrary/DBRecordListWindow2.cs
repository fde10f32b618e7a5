using System;
using System.Reflection;
using System.Text;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// A record list (a DBRecordListWindow, with its copy, delete and edit) whose columns are DBRecordListColumn objects (aColumns): each column reads a value
/// of the row's record — an access of the record, a method of the record called with a parameter,
/// or an access of a record the row's record holds — and has a format type, an include option
/// (0 can be included, 1 can be removed, 2 fixed, 3 included) and a permission group. The user
/// chooses the shown columns in the column editor; shown columns, widths and order are kept per
/// window class (or per oProperties.cUniqueSavedListColumnsKey) in the registry.
/// </summary>
public class DBRecordListWindow2 : DBRecordListWindow
{
	/// <summary>Column kinds, as DBRecordListColumn.SymVarType holds them.</summary>
	protected const int COLUMN_ACCESS = 0;
	protected const int COLUMN_METHOD = 1;
	protected const int COLUMN_RELATED_ACCESS = 2;

	private static readonly __Symbol symItem = String2Symbol("ITEM");

	protected __Array aColumns = new __Array(new __Usual[0]);
	/// <summary>The column order the user chose, as the list view's ColumnOrderArray gives it.</summary>
	protected __Array aSavedColOrder;
	/// <summary>Whether BuildListView applies the stored column settings first.</summary>
	protected bool lReadColumnSettingsInBuild = true;
	protected DBRecordListWindowProperties oProperties = new DBRecordListWindowProperties();

	public DBRecordListWindow2()
	{
	}

	public DBRecordListWindow2(object oOwner, Project oProject, string cListHeader = null)
		: base(oOwner, oProject, cListHeader)
	{
	}

	public virtual __Array Columns => aColumns;

	public virtual DBRecordListWindowProperties Properties
	{
		get { return oProperties; }
		set { oProperties = value ?? new DBRecordListWindowProperties(); }
	}

	#region Columns
	public virtual void AddColumn(DBRecordListColumn oColumn)
	{
		if (aColumns == null)
		{
			aColumns = new __Array(new __Usual[0]);
		}
		AAdd(aColumns, new __Usual(oColumn));
	}

	/// <summary>A column showing an access of the row's record; it is included and can be removed.</summary>
	public virtual DBRecordListColumn AddSimpleColumnCON(string cName, __Symbol sVar, int nWidth)
	{
		DBRecordListColumn oCol = new DBRecordListColumn(cName, Symbol2String(sVar), COLUMN_ACCESS, "", __Usual._NIL, nWidth, "C", 1, 0);
		AddColumn(oCol);
		return oCol;
	}

	/// <summary>
	/// A column showing what a method of the row's record returns for uParam; the column's symbol
	/// is the method name followed by the parameter (e.g. GETDYNDATA1234).
	/// </summary>
	public virtual DBRecordListColumn AddMethodColumn(string cName, __Symbol sMethod, __Usual uParam, int nWidth, string cType, int nIncludeOption)
	{
		DBRecordListColumn oCol = new DBRecordListColumn(cName, Symbol2String(sMethod) + AsString(uParam), COLUMN_METHOD, Symbol2String(sMethod), uParam, nWidth, cType, nIncludeOption, 0);
		AddColumn(oCol);
		return oCol;
	}

	/// <summary>
	/// A column showing access cVar of the record that access sAccess of the row's record returns;
	/// the column's symbol is both names joined (e.g. DBITEMNAME).
	/// </summary>
	public virtual DBRecordListColumn AddAccessColumn(string cName, __Symbol sAccess, string cVar, int nWidth, string cType, int nIncludeOption)
	{
		DBRecordListColumn oCol = new DBRecordListColumn(cName, Symbol2String(sAccess) + cVar, COLUMN_RELATED_ACCESS, Symbol2String(sAccess), cVar, nWidth, cType, nIncludeOption, 0);
		AddColumn(oCol);
		return oCol;
	}

	public virtual void ClearColumns(params __Usual[] args)
	{
		aColumns = new __Array(new __Usual[0]);
		aSavedColOrder = null;
	}

	public virtual DBRecordListColumn GetColumnBySymName(__Symbol sName)
	{
		uint nCount = ALen(aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(aColumns[(int)i - 1]);
			if (string.Equals(Symbol2String(oCol.NameSym), Symbol2String(sName), StringComparison.OrdinalIgnoreCase))
			{
				return oCol;
			}
		}
		return null;
	}

	/// <summary>Whether the user may see the column: it needs no permission group or the user has read access to it.</summary>
	protected virtual bool _UserCanSeeColumn(DBRecordListColumn oCol)
	{
		if (oCol.PermissionGroup == 0 || oProject == null || oProject.User == null)
		{
			return true;
		}
		return oProject.User.HasPermission(oCol.PermissionGroup, 1);
	}
	#endregion

	#region Column settings
	protected virtual string _ColumnSettingsKey()
	{
		string cKey = oProperties == null ? "" : oProperties.cUniqueSavedListColumnsKey;
		if (Empty(cKey))
		{
			cKey = Symbol2String(ClassName(this));
		}
		return "Windows\\" + cKey + "\\Columns";
	}

	protected virtual FabRegistry _Registry()
	{
		return new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
	}

	/// <summary>
	/// Reads the stored settings: for each column "SYMBOL=width,1|0" (shown or not) and the order
	/// of the shown columns. Fixed columns (include option 2) stay shown. They are kept in the Windows
	/// registry: elsewhere none are stored.
	/// </summary>
	public virtual void _ReadColumnSettings()
	{
		if (!OperatingSystem.IsWindows())
		{
			return;
		}
		FabRegistry oReg = _Registry();
		string cKey = _ColumnSettingsKey();
		string cColumns = oReg.GetString(cKey, "Columns", "");
		if (Empty(cColumns))
		{
			return;
		}
		foreach (string cEntry in cColumns.Split(';'))
		{
			int nPos = cEntry.IndexOf('=');
			if (nPos <= 0)
			{
				continue;
			}
			DBRecordListColumn oCol = GetColumnBySymName(String2Symbol(cEntry.Substring(0, nPos)));
			string[] aValues = cEntry.Substring(nPos + 1).Split(',');
			if (oCol == null || aValues.Length < 2)
			{
				continue;
			}
			if (int.TryParse(aValues[0], out int nWidth) && nWidth > 0)
			{
				oCol.Width = nWidth;
			}
			oCol.ShowCol = oCol.IncludeOption == 2 || aValues[1] == "1";
		}
		string cOrder = oReg.GetString(cKey, "Order", "");
		if (!Empty(cOrder))
		{
			__Array aOrder = new __Array(new __Usual[0]);
			foreach (string cPos in cOrder.Split(','))
			{
				if (int.TryParse(cPos, out int nPos))
				{
					AAdd(aOrder, nPos);
				}
				else if (!Empty(cPos))
				{
					AAdd(aOrder, String2Symbol(cPos));
				}
			}
			aSavedColOrder = aOrder;
		}
	}

	/// <summary>Stores the shown columns, their widths and order; lClear removes the stored settings instead.</summary>
	public virtual void _WriteColumnSettings(bool lClear)
	{
		FabRegistry oReg = _Registry();
		string cKey = _ColumnSettingsKey();
		if (lClear)
		{
			oReg.DeleteSection(cKey);
			aSavedColOrder = null;
			return;
		}
		StringBuilder oColumns = new StringBuilder();
		uint nCount = ALen(aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(aColumns[(int)i - 1]);
			int nWidth = oCol.Width;
			ListViewColumn oLVC = oListView == null ? null : oListView.GetColumn(oCol.NameSym);
			if (oLVC != null && oCol.ShowCol)
			{
				nWidth = oLVC.Width;
			}
			oColumns.Append(Symbol2String(oCol.NameSym)).Append('=').Append(nWidth).Append(',').Append(oCol.ShowCol ? "1" : "0").Append(';');
		}
		oReg.WriteString(cKey, "Columns", oColumns.ToString());
		if (oListView != null)
		{
			__Array aOrder = oListView.ColumnOrderArray;
			StringBuilder oOrder = new StringBuilder();
			for (uint i = 1; i <= ALen(aOrder); i++)
			{
				oOrder.Append(i > 1 ? "," : "").Append(AsString(aOrder[(int)i - 1]));
			}
			oReg.WriteString(cKey, "Order", oOrder.ToString());
		}
	}

	/// <summary>Lets the user choose the shown columns; OK keeps the choice, Reset drops the stored settings.</summary>
	public virtual void EditColumnSettings(params __Usual[] args)
	{
		DBRecordListColumnEditor oEditor = new DBRecordListColumnEditor(this, oProject, aColumns);
		oEditor.Show(3);
		if (oEditor.Result == 1 || oEditor.Result == 2)
		{
			if (oEditor.Result == 2)
			{
				_WriteColumnSettings(true);
			}
			else
			{
				aSavedColOrder = oListView.ColumnOrderArray;
			}
			lReadColumnSettingsInBuild = false;
			DeleteAllColumns();
			BuildListView();
			RefreshListView();
			if (oEditor.Result == 1)
			{
				_WriteColumnSettings(false);
			}
		}
	}
	#endregion

	#region List view
	/// <summary>
	/// Adds a list-view column for every shown column the user may see, then the zero-width ITEM
	/// column that holds the row's description; the stored order is applied last.
	/// </summary>
	public override void BuildListView(params __Usual[] args)
	{
		if (lReadColumnSettingsInBuild)
		{
			_ReadColumnSettings();
		}
		uint nCount = ALen(aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(aColumns[(int)i - 1]);
			if (!oCol.ShowCol || !_UserCanSeeColumn(oCol))
			{
				continue;
			}
			ListViewColumn oLVC = new ListViewColumn();
			oLVC.NameSym = oCol.NameSym;
			oLVC.Caption = oCol.Name;
			oLVC.Width = oCol.Width;
			if (oCol.Type == "N" || oCol.Type == "Price" || oCol.Type == "R" || oCol.Type == "I" || oCol.Type == "IP")
			{
				oLVC.Alignment = 1;
			}
			oListView.AddColumn(oLVC);
		}
		ListViewColumn oItemCol = new ListViewColumn();
		oItemCol.NameSym = symItem;
		oItemCol.Width = 0;
		oListView.AddColumn(oItemCol);
		nObjectCol = oListView.ColumnCount;
		if (aSavedColOrder != null && ALen(aSavedColOrder) == (uint)oListView.ColumnCount)
		{
			oListView.ColumnOrderArray = aSavedColOrder;
		}
		lReadColumnSettingsInBuild = true;
	}

	/// <summary>The value of a column for a record, read as the column's kind says; "" when it can't be read.</summary>
	public virtual __Usual _GetDBRecordVal(DBRecord oItem, DBRecordListColumn oCol, uint nRowNo)
	{
		if (oItem == null || oCol == null)
		{
			return "";
		}
		switch (oCol.SymVarType)
		{
			case COLUMN_METHOD:
				if (IsMethod(oItem, oCol.Extra))
				{
					return Send(oItem, oCol.Extra, oCol.Param);
				}
				break;
			case COLUMN_RELATED_ACCESS:
				object oRelated = __Usual.ToObject(IVarGet(oItem, oCol.Extra));
				if (oRelated == null)
				{
					return "";
				}
				return IVarGet(oRelated, AsString(oCol.Param));
			default:
				if (IsAccess(oItem, oCol.Var) || IsMethod(oItem, "NoIVarGet"))
				{
					return IVarGet(oItem, oCol.Var);
				}
				break;
		}
		Library_XSharp.Functions.DebugOutput("WARNING No access or method for column " + oCol.Var + " in " + AsString(ClassName(oItem)));
		return "";
	}

	/// <summary>
	/// The value of a column for a record as a .NET object: an access column is read straight from
	/// the record's property, every other kind as _GetDBRecordVal reads it.
	/// </summary>
	public virtual object _GetDBRecordValFromReflection(DBRecord oItem, DBRecordListColumn oCol, uint nRowNo)
	{
		if (oItem != null && oCol != null && oCol.SymVarType == COLUMN_ACCESS)
		{
			PropertyInfo oProp = oItem.GetType().GetProperty(oCol.Var, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (oProp != null && oProp.GetIndexParameters().Length == 0)
			{
				return oProp.GetValue(oItem);
			}
		}
		return __Usual.ToObject(_GetDBRecordVal(oItem, oCol, nRowNo));
	}

	/// <summary>
	/// Fills a row: each shown column gets its value formatted by the column's type as text (line
	/// breaks as ";", empty as " ") and the raw value; the first column's value is the record, the
	/// ITEM column's value the row's description.
	/// </summary>
	public override void _BuildListViewItem(ListViewItem oLVI, DBRecord oItem, uint nRowNo)
	{
		uint nCount = ALen(aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(aColumns[(int)i - 1]);
			if (!oCol.ShowCol || !_UserCanSeeColumn(oCol))
			{
				continue;
			}
			__Usual xVal = _GetDBRecordVal(oItem, oCol, nRowNo);
			string sVal;
			switch (oCol.Type)
			{
				case "I":
					sVal = Library_XSharp.Functions.FormatIntegerString(xVal);
					break;
				case "N":
					sVal = Library_XSharp.Functions.FormatNumberString(xVal);
					break;
				case "Price":
					sVal = Library_XSharp.Functions.FormatPriceString(xVal);
					break;
				default:
					sVal = IsDate(xVal) ? Library_XSharp.Functions.FormatDateString(xVal) : StrTran(AsString(xVal), "\r\n", ";");
					break;
			}
			if (Empty(sVal))
			{
				sVal = " ";
			}
			oLVI.SetText(sVal, oCol.NameSym);
			if (oCol.Type == "I")
			{
				oLVI.SetValue(Library_XSharp.Functions.FromDBToInt(xVal), oCol.NameSym);
			}
			else if (oCol.Type == "N" || oCol.Type == "Price")
			{
				oLVI.SetValue(Library_XSharp.Functions.FromDBToFloat(xVal), oCol.NameSym);
			}
			else
			{
				oLVI.SetValue(xVal, oCol.NameSym);
			}
		}
		if (!Empty(cCheckBoxValueField) && IsAccess(oItem, cCheckBoxValueField))
		{
			oLVI.Checked = (bool)IVarGet(oItem, cCheckBoxValueField);
		}
		else
		{
			oLVI.Checked = lDefaultCheckBoxValue;
		}
		oLVI.ImageIndex = GetImageIndex(oItem);
		oLVI.OverlayImageIndex = GetOverlayImageIndex(oItem);
		if (oListView.ColumnCount > 0)
		{
			ListViewColumn oFirst = oListView.GetColumn(1);
			oLVI.SetValue(new __Usual(oItem), oFirst.NameSym);
		}
		oLVI.SetValue(GetListItemDesc(new __Usual(oItem), oItem.Name), symItem);
	}

	#endregion

	/// <summary>Exports the shown columns (their captions and types) to Excel.</summary>
	public override bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
	{
		__Array aNames = new __Array(new __Usual[0]);
		__Array aTypes = new __Array(new __Usual[0]);
		uint nCount = ALen(aColumns);
		for (uint i = 1; i <= nCount; i++)
		{
			DBRecordListColumn oCol = (DBRecordListColumn)__Usual.ToObject(aColumns[(int)i - 1]);
			if (oCol.ShowCol && _UserCanSeeColumn(oCol))
			{
				AAdd(aNames, oCol.Name);
				AAdd(aTypes, oCol.Type);
			}
		}
		try
		{
			oWriter.AppendHeader(Empty(cListHeader) ? this.Caption : cListHeader, nHeaderStyle);
			oWriter.FillGeneratedInfo();
			oWriter.WriteListWindow(this, aNames, aTypes);
		}
		catch (Integration.Office.ExcelWrapperException oEx)
		{
			new ErrorBox(__Usual._NIL, oEx.Message).Show();
			return false;
		}
		return true;
	}
}
