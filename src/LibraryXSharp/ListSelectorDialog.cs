/*
 * Shows rows from an SQL query in a resizable modal dialog and reports which ones the user picked.
 * The caller sets the column field names, captions and widths, then calls BuildListView to create
 * the columns and FillListView to load rows, and each row cell's text and value come from the
 * query field named by that column's NameSym. In single-select mode, OK or a double-click stores
 * the selected item. When CheckBoxes is on, OK collects the first column's value from every
 * checked row, and a context menu can check or uncheck all rows. OK ends the dialog with 1, while
 * Cancel closes it and ends it without a value.
 */
using Languages;
using Library;

public class ListSelectorDialog : ResizableDialog
{
	protected FastSortListView oListView;
	protected VO.ListViewItem oListViewItem;
	protected VO.PushButton oOkButton;
	protected VO.PushButton oCancelButton;

	public ListSelectorDialog()
	{
	}

	/// <summary>
	/// ListSelectorDialog(oOwner, oProject, nWidth, nHeight): a modal dialog (default 500 x 400)
	/// with the list over its OK (OKButton) and Cancel (CancelButton) buttons; the caller sets the
	/// columns (ListViewColumFields, -Names, -Width) before filling it.
	/// </summary>
	public ListSelectorDialog(object oOwner, object oProject = null, object nWidth = null, object nHeight = null)
		: base(oOwner is XSharp.__Usual uOwner ? XSharp.__Usual.ToObject(uOwner) : oOwner, "IDD_DEFDLG", true)
	{
		// Width and height may come in as a numeric usual or as an int; anything else falls back
		// to 500 by 400.
		int nW = nWidth is XSharp.__Usual uW && XSharp.RT.Functions.IsNumeric(uW) ? (int)uW : nWidth is int iW ? iW : 500;
		int nH = nHeight is XSharp.__Usual uH && XSharp.RT.Functions.IsNumeric(uH) ? (int)uH : nHeight is int iH ? iH : 400;
		this.Size = new VO.Dimension(nW, nH);
		aListViewColumFields = new XSharp.__Array();
		aListViewColumNames = new XSharp.__Array();
		aListViewColumWidth = new XSharp.__Array();
		aSelectedValues = new XSharp.__Array();
		aSelectedItems = new XSharp.__Array();
		// The list and buttons are placed relative to the size. At 500 by 400 the list is 480 by
		// 320 at (5, 40), OK sits at x 310 and Cancel at x 410, both at y 8.
		oListView = new FastSortListView(this, -1, new VO.Point(5, 40), new VO.Dimension(nW - 20, nH - 80), 0x0001 | 0x0008);
		oOkButton = new VO.PushButton(this, 1, new VO.Point(nW - 190, 8), new VO.Dimension(80, 24), Language.GetLang("LANG_OK"));
		// The HyperLabel symbols use the same names as the OKButton and CancelButton methods
		// below.
		oOkButton.HyperLabel = new VO.HyperLabel(XSharp.RT.Functions.String2Symbol("OKButton"), Language.GetLang("LANG_OK"));
		oCancelButton = new VO.PushButton(this, 2, new VO.Point(nW - 100, 8), new VO.Dimension(80, 24), Language.GetLang("LANG_CANCEL"));
		oCancelButton.HyperLabel = new VO.HyperLabel(XSharp.RT.Functions.String2Symbol("CancelButton"), Language.GetLang("LANG_CANCEL"));
	}

	protected XSharp.__Array aListViewColumFields;
	protected XSharp.__Array aListViewColumNames;
	protected XSharp.__Array aListViewColumWidth;

	protected bool lCheckboxes;
	protected XSharp.__Array aSelectedValues;
	protected XSharp.__Array aSelectedItems;
	protected string cCheckBoxValueField;

	public virtual bool CheckBoxes
	{
		get
		{
			return lCheckboxes;
		}
		set
		{
			VO.Menu oMenu;
			VO.Menu oMenuItemSelectAll;

			lCheckboxes = value;
			oListView.CheckBoxes = value;
			if (value)
			{
				oMenu = new VO.Menu();
				oMenuItemSelectAll = new VO.Menu();
				// The symbols SelectAll and DeselectAll match the methods of those names below,
				// which check or uncheck every row.
				oMenuItemSelectAll.AppendItem(1241, new VO.HyperLabel(XSharp.RT.Functions.String2Symbol("SelectAll"), Language.GetLang("LANG_SELECT_ALL"), XSharp.__Usual._NIL, Language.GetLang("LANG_SELECT_ALL")));
				oMenuItemSelectAll.AppendItem(1242, new VO.HyperLabel(XSharp.RT.Functions.String2Symbol("DeselectAll"), Language.GetLang("LANG_DESELECT_ALL"), XSharp.__Usual._NIL, Language.GetLang("LANG_DESELECT_ALL")));
				oMenu.AppendItem(oMenuItemSelectAll, "");
				oListView.ContextMenu = oMenu;
			}
		}
	}

	public virtual string CheckBoxValueField
	{
		set { cCheckBoxValueField = value; }
	}

	public virtual VO.ListViewItem GetSelectedItem
	{
		get { return oListViewItem; }
	}

	/// <summary>
	/// Both this and SelectedItems return the collected first-column values, not the list view
	/// items.
	/// </summary>
	public virtual XSharp.__Array GetSelectedItems
	{
		get { return aSelectedValues; }
	}

	public virtual FastSortListView ListView
	{
		get { return oListView; }
	}

	public virtual XSharp.__Array ListViewColumFields
	{
		set { aListViewColumFields = value; }
	}

	public virtual XSharp.__Array ListViewColumNames
	{
		set { aListViewColumNames = value; }
	}

	public virtual XSharp.__Array ListViewColumWidth
	{
		set { aListViewColumWidth = value; }
	}

	public virtual XSharp.__Array SelectedItems
	{
		get { return aSelectedValues; }
	}

	public virtual VO.ListViewItem SetSelectedItem
	{
		set { oListViewItem = value; }
	}

	public virtual void _SelectAll(bool l)
	{
		VO.ListViewItem oLVI;
		uint lMax, i;
		VO.ListView oListView;

		oListView = this.oListView;
		// Does nothing unless checkboxes are on and at least one column exists. Each item is
		// fetched, changed and written back with SetItemAttributes.
		if (!oListView.CheckBoxes || oListView.ColumnCount == 0)
		{
			return;
		}

		lMax = (uint)oListView.ItemCount;
		for (i = 1; i <= lMax; i++)
		{
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetItemAttributes(i));
			if (!XSharp.RT.Functions.Empty(oLVI))
			{
				oLVI.Checked = l;
				oListView.SetItemAttributes(oLVI);
			}
		}
	}

	public virtual void BuildListView(params XSharp.__Usual[] args)
	{
		VO.ListViewColumn oColInfo;
		uint nIndex;
		uint nMax;

		// The loop runs over the caption array and uses the same index for fields and widths, so
		// those two arrays need at least as many entries. Each field name becomes the column's
		// NameSym, which FillListView uses to read the query and OKButton uses to read values.
		nMax = XSharp.RT.Functions.ALen(aListViewColumNames);
		for (nIndex = 1; nIndex <= nMax; nIndex++)
		{
			oColInfo = new VO.ListViewColumn();
			oColInfo.NameSym = XSharp.RT.Functions.String2Symbol((string)aListViewColumFields[(int)nIndex - 1]);
			oColInfo.Caption = aListViewColumNames[(int)nIndex - 1];
			oColInfo.Width = aListViewColumWidth[(int)nIndex - 1];
			oListView.AddColumn(oColInfo);
		}
	}

	public virtual void CancelButton(params XSharp.__Usual[] args)
	{
		Close();
		EndDialog();
	}

	public virtual void DeselectAll(params XSharp.__Usual[] args)
	{
		_SelectAll(false);
	}

	public virtual void FillListView(SQLQuery oQuery)
	{
		VO.ListViewItem oLVI;
		uint i, nCount;
		int nIndex = 0;
		XSharp.__Symbol symName;

		if (oListView.ItemCount > 0)
		{
			// The selected position is kept so it can be selected again after the list is rebuilt;
			// 0 means no selection.
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetSelectedItem());
			if (oLVI != null)
			{
				nIndex = oLVI.ItemIndex;
			}
			else
			{
				nIndex = 0;
			}
			oListView.DeleteAll();
		}

		nCount = (uint)oListView.ColumnCount;
		while (!oQuery.EOF)
		{
			oLVI = new VO.ListViewItem();
			for (i = 1; i <= nCount; i++)
			{
				symName = (XSharp.__Symbol)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(i)), "NameSym");
				// Text and value are both set to the field's string form, so GetValue returns
				// strings here.
				oLVI.SetText(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName(XSharp.RT.Functions.Symbol2String(symName))), symName);
				// this allows to retrieve the text from the listview
				oLVI.SetValue(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName(XSharp.RT.Functions.Symbol2String(symName))), symName);
			}
			if (!XSharp.RT.Functions.Empty(cCheckBoxValueField))
			{
				// The check state comes from the query when a check field was set through
				// CheckBoxValueField.
				oLVI.Checked = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName(cCheckBoxValueField));
			}
			oListView.AddItem(oLVI);

			oQuery.Skip(1);
		}

		// If the old position still exists after the refill, it is selected again; otherwise the
		// first row is. Example: if row 7 was selected and only 5 rows return, row 1 gets the
		// selection.
		if (nIndex != 0 && nIndex <= oListView.ItemCount)
		{
			oListView.SelectItem(nIndex, true);
		}
		else if (oListView.ItemCount > 0)
		{
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetItemAttributes(1));
			oLVI.Selected = true;
			oLVI.Focused = true;
			oListView.SetItemAttributes(oLVI);
		}

		oListView.SetFocus();
	}

	public virtual string GetSelectedItemsString(bool lEncapsulateMethodResults)
	{
		string cResult = "";
		string cValue = "";

		if (XSharp.RT.Functions.ALen(aSelectedValues) > 0)
		{
			for (uint i = 1; i <= XSharp.RT.Functions.ALen(aSelectedValues); i++)
			{
				cValue = (string)aSelectedValues[(int)i - 1];

				if (lEncapsulateMethodResults)
				{
					// With encapsulation on, a value containing a comma or hyphen is wrapped in
					// double quotes. Example: A-1 and B give "A-1", B.
					if (XSharp.Core.Functions.Instr(",", cValue) || XSharp.Core.Functions.Instr("-", cValue))
					{
						cValue = "\"" + cValue + "\"";
					}
				}

				cResult += cValue;
				if (i < XSharp.RT.Functions.ALen(aSelectedValues))
				{
					cResult += ", ";
				}
			}
		}

		return cResult;
	}

	public virtual XSharp.__Array GetSelectedValues(XSharp.__Symbol sField)
	{
		XSharp.__Array aResult = null;
		uint nIndex;
		uint nItems;
		VO.ListViewItem oLVI;

		// Returns NIL when nothing has been collected. aSelectedItems is filled only by OKButton
		// in checkbox mode.
		if (!XSharp.RT.Functions.Empty(aSelectedItems))
		{
			nItems = XSharp.RT.Functions.ALen(aSelectedItems);
			aResult = new XSharp.__Array();
			for (nIndex = 1; nIndex <= nItems; nIndex++)
			{
				oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(aSelectedItems[(int)nIndex - 1]);
				XSharp.RT.Functions.AAdd(aResult, oLVI.GetValue(sField));
			}
		}
		return aResult;
	}

	public virtual string GetSelectedValuesString(XSharp.__Symbol sField)
	{
		string cResult = "";
		uint nIndex;

		XSharp.__Array aResult = GetSelectedValues(sField);
		if (XSharp.RT.Functions.ALen(aResult) > 0)
		{
			// The loop stops one short of the last entry, so nIndex is left at the last entry when
			// the loop ends. Example: a, b, c gives "a, b, c".
			for (nIndex = 1; nIndex <= XSharp.RT.Functions.ALen(aResult) - 1; nIndex++)
			{
				cResult = cResult + XSharp.RT.Functions.AsString(aResult[(int)nIndex - 1]) + ", ";
			}
			cResult = cResult + XSharp.RT.Functions.AsString(aResult[(int)nIndex - 1]);
		}
		return cResult;
	}

	public override XSharp.__Usual ListViewColumnClick(params XSharp.__Usual[] args)
	{
		XSharp.__Usual oListViewColumnClickEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

		base.ListViewColumnClick(oListViewColumnClickEvent);
		if (ListView != null)
		{
			// The list is sorted by the column from the click event once the base handler has run.
			ListView.SortByColumn(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListViewColumnClickEvent), "ListViewColumn"), false);
		}
		return XSharp.__Usual._NIL;
	}

	public override XSharp.__Usual ListViewMouseButtonDoubleClick(params XSharp.__Usual[] args)
	{
		XSharp.__Usual oListViewMouseEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

		base.ListViewMouseButtonDoubleClick(oListViewMouseEvent);

		// Without checkboxes a double-click acts like OK. With checkboxes it toggles the check of
		// the selected row.
		if (!lCheckboxes)
		{
			OKButton();
		}
		else
		{
			VO.ListViewItem oLVI;
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetSelectedItem());
			if (!XSharp.RT.Functions.Empty(oLVI))
			{
				if (oLVI.Checked)
				{
					oLVI.Checked = false;
				}
				else
				{
					oLVI.Checked = true;
				}
				oListView.SetItemAttributes(oLVI);
			}
		}
		return XSharp.__Usual._NIL;
	}

	public virtual void OKButton(params XSharp.__Usual[] args)
	{
		VO.ListViewItem oLVI;

		if (!lCheckboxes)
		{
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetSelectedItem());
			if (oLVI == null)
			{
				// With no row selected, the dialog stays open.
				return;
			}

			SetSelectedItem = oLVI;
			EndDialog(1);
		}
		else
		{
			aSelectedValues = new XSharp.__Array();
			aSelectedItems = new XSharp.__Array();
			for (uint i = 1; i <= oListView.ItemCount; i++)
			{
				oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetItemAttributes(i));
				if (!XSharp.RT.Functions.Empty(oLVI) && oLVI.Checked)
				{
					// The collection is rebuilt from scratch on each OK, taking the value of the
					// first configured field. The dialog ends with 1 even when no rows are
					// checked.
					XSharp.RT.Functions.AAdd(aSelectedValues, oLVI.GetValue(XSharp.RT.Functions.String2Symbol((string)aListViewColumFields[0])));
					XSharp.RT.Functions.AAdd(aSelectedItems, oLVI);
				}
			}
			EndDialog(1);
		}
	}

	public virtual void SelectAll(params XSharp.__Usual[] args)
	{
		_SelectAll(true);
	}
}
