/*
 * Builds spreadsheet output through an ExcelWrapperVO, from list windows, query results, header
 * arrays and a generated-on footer. Start must run first: it creates the wrapper that every other
 * member uses, and the StartColumn setter also reaches into it. All writers share the row cursor
 * nLastRow, and each one advances it past what it wrote, so later calls land below earlier ones.
 * Show ends the sequence by displaying the workbook and then cleaning up the wrapper.
 */
using System;
using Languages;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Library;

public class ExcelListWriter : OfficeWriter
{
	protected ExcelWrapperVO oEW;
	/// <summary>
	/// Row cursor shared by all writers, starting at 1. AppendHeader and WriteListWindow step it
	/// before writing, so a first header lands on row 2.
	/// </summary>
	protected uint nLastRow = 1u;
	/// <summary>
	/// An empty path means no template; UsingTemplate and Start both read it.
	/// </summary>
	protected string cTemplatePath = "";

	public virtual ExcelWrapperVO ExcelWrapper
	{
		get { return oEW; }
	}

	public virtual uint StartColumn
	{
		set { oEW.DataStartColumn = (int)value; }
	}

	public virtual uint StartRow
	{
		set { nLastRow = value; }
	}

	public virtual bool UsingTemplate
	{
		get { return !XSharp.RT.Functions.Empty(cTemplatePath); }
	}

	public ExcelListWriter(string cOptionalTemplate)
		: base()
	{
		cTemplatePath = cOptionalTemplate;
	}

	public ExcelListWriter()
		: base()
	{
	}

	/// <summary>
	/// Returns the cell value for one list item column. For N and Price it keeps the raw value
	/// unless that value is an object. For such objects, N takes the whole displayed text and Price
	/// takes the text unformatted with the "999,999,999" picture. An empty date becomes "" so its
	/// cell stays blank, while a filled date is returned as a date. Any other type gives the
	/// displayed text.
	/// </summary>
	public virtual XSharp.__Usual _ExtractValueFromLVI(VO.ListViewItem oLVI, string cType, XSharp.__Symbol symAttrib)
	{
		XSharp.__Usual u;

		u = oLVI.GetValue(symAttrib);

		if (cType == "N" || cType == "Price")
		{
			if (XSharp.RT.Functions.IsObject(u))
			{
				if (cType == "N")
				{
					// 2008-08-25 for NN use entire displayed value:
					u = oLVI.GetText(symAttrib);
				}
				else
				{
					u = XSharp.RT.Functions.Unformat(oLVI.GetText(symAttrib), "999,999,999", "N");
				}
			}
		}
		else if (XSharp.RT.Functions.IsDate(u))
		{
			if (XSharp.RT.Functions.Empty(u))
			{
				u = "";
			}
		}
		else
		{
			u = oLVI.GetText(symAttrib);
		}

		return u;
	}

	public virtual void AppendHeader(string c, int nStyle)
	{
		nLastRow++;
		oEW.FillText(c, (int)nLastRow, nStyle, true);
	}

	public virtual bool FillData(XSharp.__Array aData)
	{
		oEW.FillData(aData, (int)nLastRow);
		// Example: with the cursor at 5 and three rows of data, the cursor ends at 8.
		nLastRow += XSharp.RT.Functions.ALen(aData);

		return true;
	}

	public virtual void FillGeneratedInfo()
	{
		FillGeneratedInfo("", "");
	}

	public override void FillGeneratedInfo(string cName, string cConstructorName)
	{
		// lGeneratedInfoFilled makes the footer appear at most once per writer, even when both
		// overloads are called.
		if (lGeneratedInfoFilled)
		{
			return;
		}

		string cExport = "";
		cExport = DateTime.Now.ToString("f", oEW.UserCulture) + (XSharp.RT.Functions.Empty(cName) ? "" : " - " + cName);

		oEW.FillText(cExport, (int)nLastRow + 1, 8);
		oEW.FillText(Language.GetLang("LANG_GENERATED_BY_GALTENIX"), (int)nLastRow + 2, 8);

		// Timestamp and label sit on the two rows after the cursor. Example: from cursor 1 they go
		// on rows 2 and 3, and the cursor ends at 4.
		nLastRow += 3;

		lGeneratedInfoFilled = true;
	}

	public virtual void FillHeader(XSharp.__Array aHeader, bool lBold = true, bool lItalic = true, bool lWrapText = true, uint nRowHeight = 15u, uint nBorderColorIndex = 1u, uint nInteriorColorIndex = 15u, bool lAddAutoFilter = false)
	{
		// The wrapper decides where the header ends, so its returned row replaces the cursor
		// rather than being added to it.
		nLastRow = (uint)oEW.FillHeader(aHeader, lBold, lItalic, lWrapText, (int)nRowHeight, (int)nBorderColorIndex, (int)nInteriorColorIndex, (int)nLastRow, oEW.DataStartColumn - oEW.OffsetColumnStart, lAddAutoFilter);
	}

	public override void Show()
	{
		if (!XSharp.RT.Functions.Empty(oEW))
		{
			// ShowExcel runs before CleanUpExcel.
			oEW.ShowExcel();
			oEW.CleanUpExcel();
		}
	}

	public override bool Start()
	{
		// Each call makes a fresh wrapper, so anything written through an earlier wrapper is no
		// longer reachable from this writer.
		oEW = new ExcelWrapperVO();

		// if we have a template pass it to the wrapper
		if (!oEW.SetFilePathToOpen(cTemplatePath, false))
		{
			// With no template the empty path is still passed. A false result stops here, before
			// Excel is started.
			return false;
		}

		return oEW.TryStartExcel();
	}

	public virtual void WriteListWindow(ListWindowCommon oListWindowIn, XSharp.__Array aColNames, XSharp.__Array aColTypes)
	{
		XSharp.__Array aData = new XSharp.__Array();
		uint nIndex;
		uint nLastCol;
		uint nItems;
		VO.ListViewItem oLVI;
		ExcelWrapperVO oExcel;
		FastSortListView oListView;
		XSharp.__Usual uTemp;

		// create an array with data from list items
		aData = new XSharp.__Array();
		oExcel = oEW;
		oListView = oListWindowIn.ListView;

		if (XSharp.RT.Functions.Empty(oExcel))
		{
			// Calling this before Start throws here.
			throw new ApplicationException("Unable to write to excel - empty writer");
		}

		// build header
		XSharp.__Array aHeader = new XSharp.__Array();
		nLastCol = XSharp.RT.Functions.ALen(aColNames);

		// build header line
		for (nIndex = 1; nIndex <= nLastCol; nIndex++)
		{
			// Columns with an empty name are left out of both the header and the data rows. The
			// list view column at the same index supplies the NameSym for each cell, so aColNames
			// must follow the list view's column order.
			if (!XSharp.RT.Functions.Empty(aColNames[(int)nIndex - 1]))
			{
				XSharp.RT.Functions.AAdd(aHeader, aColNames[(int)nIndex - 1]);
			}
		}

		// no data in header?
		if (XSharp.RT.Functions.ALen(aHeader) == 0)
		{
			// Nothing is written when every name is empty, and the cursor stays unchanged.
			return;
		}

		// add header text
		nLastRow++;
		// The header is wrapped in an outer array and written from column 1 with an autofilter.
		// The returned row becomes the cursor where the data starts.
		nLastRow = (uint)oExcel.FillHeader(new XSharp.__Array(new XSharp.__Usual[] { aHeader }), true, true, false, 20, 1, 15, (int)nLastRow, 1, true);

		nItems = (uint)oListView.ItemCount;
		oExcel.FormatColumns(aColTypes, (int)nLastRow, 1, (int)nItems);

		for (uint i = 1; i <= nItems; i++)
		{
			aHeader = new XSharp.__Array();
			oLVI = (VO.ListViewItem)XSharp.__Usual.ToObject(oListView.GetItemAttributes(i));

			for (nIndex = 1; nIndex <= nLastCol; nIndex++)
			{
				if (!XSharp.RT.Functions.Empty(aColNames[(int)nIndex - 1]))
				{
					// check if this field is of type number
					if (XSharp.RT.Functions.ALen(aColTypes) >= nIndex && (aColTypes[(int)nIndex - 1] == "N" || aColTypes[(int)nIndex - 1] == "Price"))
					{
						// Values stored as objects take the displayed or unformatted text. Other N
						// or Price values take the raw value.
						if (XSharp.RT.Functions.IsObject(oLVI.GetValue(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym"))))
						{
							if (aColTypes[(int)nIndex - 1] == "N")
							{
								// 2008-08-25 for NN use entire displayed value:
								XSharp.RT.Functions.AAdd(aHeader, oLVI.GetText(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym")));
							}
							else
							{
								XSharp.RT.Functions.AAdd(aHeader, XSharp.RT.Functions.Unformat(oLVI.GetText(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym")), "999,999,999", "N"));
							}
							continue;
						}
						else
						{
							XSharp.RT.Functions.AAdd(aHeader, oLVI.GetValue(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym")));
							continue;
						}
					}

					uTemp = oLVI.GetValue(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym"));

					if (XSharp.RT.Functions.IsDate(uTemp))
					{
						if (XSharp.RT.Functions.Empty(uTemp))
						{
							XSharp.RT.Functions.AAdd(aHeader, "");
						}
						else
						{
							XSharp.RT.Functions.AAdd(aHeader, oLVI.GetText(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym")));
						}
					}
					else
					{
						// The leading apostrophe makes Excel keep the cell as text.
						XSharp.RT.Functions.AAdd(aHeader, "'" + oLVI.GetText(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListView.GetColumn(nIndex)), "NameSym")));
					}
				}
			}

			// put it all together
			XSharp.RT.Functions.AAdd(aData, aHeader);
		}

		if (!XSharp.RT.Functions.Empty(aData))
		{
			// All rows are written in one call, starting at the cursor returned by FillHeader.
			oExcel.FillData(aData, (int)nLastRow);
			nLastRow += XSharp.RT.Functions.ALen(aData);
		}
	}

	public virtual void WriteQueryResult(SQLQuery oQuery, bool lFillDownFirst)
	{
		XSharp.__Array aData = new XSharp.__Array();
		XSharp.__Array aHeader;
		int nIndex;

		if (XSharp.RT.Functions.Empty(oEW))
		{
			// Unlike WriteListWindow, this reports the problem in a message box and returns
			// instead of throwing.
			new VO.ErrorBox(XSharp.__Usual._NIL, "Unable to write to excel - empty writer").Show();
			return;
		}
		if (XSharp.RT.Functions.Empty(oQuery))
		{
			new VO.ErrorBox(XSharp.__Usual._NIL, "Unable to write to excel - empty query object").Show();
			return;
		}

		// build write data
		int nLastCol = oQuery.FCount;

		// The query is read from its current position to EOF, so it ends exhausted.
		while (!oQuery.EOF)
		{
			aHeader = new XSharp.__Array();
			for (nIndex = 1; nIndex <= nLastCol; nIndex++)
			{
				if (oQuery.FieldGet(nIndex) == XSharp.__Usual._NIL)
				{
					XSharp.RT.Functions.AAdd(aHeader, "");
				}
				else if (XSharp.RT.Functions.IsString(oQuery.FieldGet(nIndex)))
				{
					// String fields get an apostrophe so Excel stores them as text. NIL fields
					// become empty cells, and every other type is passed through unchanged.
					XSharp.RT.Functions.AAdd(aHeader, "'" + Library_XSharp.Functions.FromDBToString(oQuery.FieldGet(nIndex)));
				}
				else
				{
					XSharp.RT.Functions.AAdd(aHeader, oQuery.FieldGet(nIndex));
				}
			}

			oQuery.Skip(1);
			// and add it to the write data
			XSharp.RT.Functions.AAdd(aData, aHeader);
		}

		if (!XSharp.RT.Functions.Empty(aData))
		{
			// set up parent repreated for the lines that we just added
			if (lFillDownFirst)
			{
				// FillDown receives the start row, the row count and the width of the first row,
				// and runs before the data is filled in.
				oEW.FillDown((int)nLastRow, (int)XSharp.RT.Functions.ALen(aData), (int)XSharp.RT.Functions.ALen((XSharp.__Array)aData[0]));
			}
			// now add the data lines
			oEW.FillData(aData, (int)nLastRow);
			nLastRow += XSharp.RT.Functions.ALen(aData);
		}
	}
}
