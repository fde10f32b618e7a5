/*
 * Wraps a label-printing automation component and supplies a list window that fills its list view
 * from an SQL query. LabelPrinter must be started first, because Start is what fills oDoc with the
 * automation document; after that come Open, SetText or SetBarCode, and Print or NextLabel. Every
 * later call is forwarded by name to that document. ListItemDesc and AllListItemDesc tell by item
 * type whether an item is included. ListWindow builds its columns from four parallel arrays, then
 * turns each query row into a list item and passes the row to the owner and subclass hooks.
 */
using System;
using Integration.Office;
using VO;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Library_XSharp.Functions;
public class LabelPrinter 
{
	protected Window oOwner;
	[ClipperCallingConvention(new string[] { })]
	public virtual void Close(params __Usual[] uArg) 
	{
		__InternalSend(oDoc, "Close", new __Usual[] { });
	}
	/// <summary>
	/// Holds NIL until Start assigns the automation object, so every other LabelPrinter method
	/// sends to NIL if Start has not run.
	/// </summary>
	protected __Usual oDoc = __Usual._NIL;
	[ClipperCallingConvention(new[] { "oOwner" })]
	public LabelPrinter(params __Usual[] uArg)
	{
		// The owner is optional; with no arguments it is NIL, and the cast gives a null Window.
		var uOwner = (uArg != null ? uArg.Length : 0) >= 1 ? uArg[0] : __Usual._NIL;
		oOwner = (Window)__Usual.ToObject(uOwner);
	}
	[ClipperCallingConvention(new string[] { })]
	public virtual void NextLabel(params __Usual[] uArg)
	{
		__InternalSend(oDoc, "DoPrint", new __Usual[] { 0x40000200, "galtenix" });
	}
	[ClipperCallingConvention(new string[] { })]
	public virtual bool Open(params __Usual[] uArg)
	{
		string cFile;
		// A template named label.lbx in the work directory is used directly; only when it is
		// absent is the user asked to choose a .lbl or .lbx file.
		cFile = WorkDir()+"label.lbx";
		if (!File(cFile))
		{
			 var fileDialog = new OpenDialog(oOwner,"*.lbl;*.lbx");
			 fileDialog.Show();
			// If the dialog is cancelled, FileName is empty, so Open returns false and nothing is
			// sent to the document.
			if (Empty (fileDialog.FileName))
				return false;
			
			cFile = (string)fileDialog.FileName;
		}
		if (!__InternalSend(oDoc, "Open", new __Usual[] { cFile }))
		{
			InformationBox("Klarte ikke åpne filen: "+cFile, "",oOwner);
			return false;
		}
		return true;
	}
	[ClipperCallingConvention(new string[] { })]
	public virtual void Print(params __Usual[] uArg)
	{
		__InternalSend(oDoc, "DoPrint", new __Usual[] { 512, "galtenix" });
		// Print closes the document right after printing, so a later print needs Open again;
		// NextLabel leaves it open.
		__InternalSend(oDoc, "Close", new __Usual[] { });
	}
	public virtual void SetBarCode(string cCode)
	{
		__InternalSend(oDoc, "SetBarcodeData", new __Usual[] { 0, cCode });
	}
	public virtual void SetText(string cField, string cText)
	{
		int nIndex;
		// GetTextIndex returns -1 for a field the template lacks, and SetText then silently does
		// nothing.
		nIndex = (int)__InternalSend(oDoc, "GetTextIndex", new __Usual[] { cField });
		if (nIndex == -1)
		{
			return ;
		}
		__InternalSend(oDoc, "SetText", new __Usual[] { nIndex, cText });
	}
	[ClipperCallingConvention(new string[] { })]
	public virtual bool Start(params __Usual[] uArg)
	{
		oDoc = new OleAutoObject("BrssCom.Document");
		// The component reports through its fInit variable whether it started; if it did not, the
		// user is told and Start returns false.
		if (!IVarGet(__Usual.ToObject(oDoc), "fInit"))
		{
			InformationBox("Feil ved initialisering av Brother skriver komponent", "Klarte ikke å start klientkomponentet B-PAC for Brother skrivere. Sørg for at dette er installert eller last det ned fra http://www.brother.com/bpac/uk/bpacsdk_download.html",oOwner);
			return false;
		}
		return true;
	}
}

///<summary>The AllListItemDesc class.</summary>
public class AllListItemDesc : ListItemDesc
{
	[ClipperCallingConvention(new[] { "cName" })]
	public AllListItemDesc(params __Usual[] uArg) : base(uArg)
	{
	}
	public override bool IncludeItem(int nType) 
	{
		// Accepts every item type, whereas the base ListItemDesc rejects all of them.
		return true;
	}
}

///<summary>The ListItemDesc class.</summary>
public class ListItemDesc 
{
	protected string cName;
	protected int nIndex;
	protected uint nOccurrenceIndex;
	public virtual int Index 
	{
		get 
		{
			return nIndex;
		}
		set 
		{
			nIndex = value;
		}
	}
	public virtual string Name 
	{
		get 
		{
			return cName;
		}
	}
	public virtual uint OccurrenceIndex 
	{
		get 
		{
			return nOccurrenceIndex;
		}
		set 
		{
			nOccurrenceIndex = value;
		}
	}
	public virtual bool IncludeItem(int nType) 
	{
		return false;
	}
	[ClipperCallingConvention(new[] { "cName" })]
	public ListItemDesc(params __Usual[] uArg)
	{
		cName = cName??"";
		var uName = (uArg != null ? uArg.Length : 0) >= 1 ? uArg[0] : __Usual._NIL;
		// The first argument becomes the name; when it is missing, it is the NIL usual cast to
		// string.
		cName = (string)uName;
	}
}

///<summary>The ListWindow class.</summary>
public class ListWindow : ListWindowCommon
{
	private const int ColumnAlignmentRight = 1;
	protected __Array aListViewColumFields;
	protected __Array aListViewColumNames;
	protected __Array aListViewColumWidth;
	protected __Array aListViewColumType;

	public ListWindow()
	{
	}

	/// <summary>ListWindow(oOwner, cListHeader): the list view of ListWindowCommon, its columns set by the subclass.</summary>
	public ListWindow(object oOwner, string cListHeader = null)
		: base(oOwner, cListHeader)
	{
	}

	/// <summary>
	/// The field, name, width and type arrays are read in parallel by one-based position, so entry
	/// n of each describes column n.
	/// </summary>
	public virtual __Array ListViewColumFields 
	{
		set 
		{
			aListViewColumFields = value;
		}
	}
	public virtual __Array ListViewColumNames 
	{
		get 
		{
			return aListViewColumNames;
		}
		set 
		{
			aListViewColumNames = value;
		}
	}
	public virtual __Array ListViewColumType 
	{
		get 
		{
			return aListViewColumType;
		}
		set 
		{
			aListViewColumType = value;
		}
	}
	public virtual __Array ListViewColumWidth 
	{
		set 
		{
			aListViewColumWidth = value;
		}
	}
	public override bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle) 
	{
		try
		{
			// The explicit list header is used when it is set; otherwise the window caption
			// becomes the sheet header.
			oWriter.AppendHeader(Empty(cListHeader) ? Caption : cListHeader, nHeaderStyle);
			oWriter.FillGeneratedInfo();
			oWriter.WriteListWindow(this, ListViewColumNames, ListViewColumType);
		}
		catch (ExcelWrapperException oException)
		{
			// Writer failures are shown to the user and reported as false instead of being thrown
			// to the caller.
			new ErrorBox(__Usual._NIL, oException.Message).Show();
			return false;
		}
		return true;
	}
	[ClipperCallingConvention(new string[] { })]
	public override void BuildListView(params __Usual[] uArg)
	{
		// The number of column names decides the column count, so the field and width arrays need
		// at least that many entries.
		var nSize = ALen(aListViewColumNames);
		for (uint n = 1; n <= nSize; n++)
		{
			var oCol = new VO.ListViewColumn();
			if (IsString(aListViewColumFields[(int)n-1]))
			{
				oCol.NameSym = String2Symbol((string)aListViewColumFields[(int)n-1]);
			}
			else if (IsArray(aListViewColumFields[(int)n-1]))
			{
				// An array entry ({form, access, field}, as DBRecordListWindow takes it) builds the
				// column symbol from its second and third elements joined, e.g. {2,"A","B"} gives
				// the symbol AB.
				oCol.NameSym = String2Symbol(AsString(((__Array)aListViewColumFields[(int)n-1])[1])+AsString(((__Array)aListViewColumFields[(int)n-1])[2]));
			}
			oCol.Caption = aListViewColumNames[(int)n-1];
			oCol.Width = aListViewColumWidth[(int)n-1];
			if (!Empty(aListViewColumType))
			{
				if (aListViewColumType[(int)n-1] == "N")
				{
					oCol.Alignment = ColumnAlignmentRight;
				}
				else if (aListViewColumType[(int)n-1] == "Price")
				{
					oCol.Alignment = ColumnAlignmentRight;
				}
				else if (aListViewColumType[(int)n-1] == "R")
				{
					oCol.Alignment = ColumnAlignmentRight;
				}
				else if (aListViewColumType[(int)n-1] == "I")
				{
					oCol.Alignment = ColumnAlignmentRight;
				}
				else if (aListViewColumType[(int)n-1] == "IP")
				{
					oCol.Alignment = ColumnAlignmentRight;
				}
			}
			 oListView.AddColumn(oCol);
		}
		return;
	}
	[ClipperCallingConvention(new[] { "oQueryIn", "lClear" })]
	public virtual __Usual FillListView(params __Usual[] uArg)
	{
		var nArgs = uArg != null ? uArg.Length : 0;
		var uQueryIn = nArgs >= 1 ? uArg[0] : __Usual._NIL;
		var lClear = nArgs >= 2 ? uArg[1] : __Usual._NIL;
		var oQueryOut = (SQLQuery)__Usual.ToObject(uQueryIn);
		var nItem = 0;
		VO.ListViewItem oListItem;
		uint n;
		// When no clear flag is passed, it defaults to true, so existing items are replaced rather
		// than appended to.
		XSharp.RT.Functions.Default(ref lClear, true);
		// A missing query, or an object that is not an SQLQuery, leaves the list untouched and
		// returns NIL.
		if (Empty(oQueryOut) || !IsInstanceOf(oQueryOut, "SQLQUERY"))
			return __Usual._NIL;
		if (oListView.ItemCount > 0 && (bool)lClear)
		{
			 oListView.DeleteAll();
		}
		uint nCol = (uint)oListView.ColumnCount;
		while (!oQueryOut.EOF)
		{
			oListItem = new VO.ListViewItem();
			for (n = 1; n <= nCol; n++)
			{
				// Each column's NameSym is also the query field name, which is how BuildListView's
				// symbols tie columns to data.
				var aField = (__Symbol)IVarGet(__Usual.ToObject(oListView.GetColumn(n)), "NameSym");
				__Usual uData=oQueryOut.FieldGetByName(Symbol2String(aField));
				// Price cells show the number formatted with the 999,999,999 picture, and a NIL or
				// blank value becomes a single space.
				if (!Empty(aListViewColumType) && ALen(aListViewColumType) >= n && (aListViewColumType[(int)n-1] == "Price"))
				{
					if (uData != __Usual._NIL)
					{
						if (Trim(AsString(uData)).Length > 0)
						{
							oListItem.SetText(Transform(FromDBToFloat(uData),"999,999,999"),aField);
						}
						else
						{
							oListItem.SetText(" ",aField);
						}
					}
					else
					{
						oListItem.SetText(" ",aField);
					}
				}
				else if (IsDate(uData))
				{
					oListItem.SetText(FormatDateString(uData),aField);
				}
				else if (IsLogic(uData))
				{
					oListItem.SetText(!(bool)uData?Languages.Language.GetLang("LANG_ANSWER_NO"):Languages.Language.GetLang("LANG_YES"),aField);
				}
				else
				{
					// Multi-line text is kept on one row by turning each CRLF into a semicolon.
					oListItem.SetText(StrTran(FromDBToString(uData),"\r\n",";"),aField);
				}
				// The value is stored as a string first, and for N and Price columns it is
				// overwritten with a float.
				oListItem.SetValue(FromDBToString(oQueryOut.FieldGetByName(Symbol2String(aField))),aField);
				if (!Empty(aListViewColumType) && ALen(aListViewColumType) >= n)
				{
					if ((aListViewColumType[(int)n-1] == "N") || (aListViewColumType[(int)n-1] == "Price"))
					{
						oListItem.SetValue(FromDBToFloat(oQueryOut.FieldGetByName(Symbol2String(aField))),aField);
					}
				}
			}
			if (IsMethod(this, "GetListItemDesc") && nCol > 0)
			{
				var aFirstField = (__Symbol)IVarGet(__Usual.ToObject(oListView.GetColumn(1)), "NameSym");
				// A subclass GetListItemDesc hook gets the row and the first column's string, and
				// its result replaces that column's value.
				oListItem.SetValue(Send(this, "GetListItemDesc", oQueryOut, FromDBToString(oQueryOut.FieldGetByName(Symbol2String(aFirstField)))),aFirstField);
				if (Empty(oListItem.GetText(aFirstField)))
				{
					 oListItem.SetText(" ",aFirstField);
				}
			}
			if (!Empty(cCheckBoxValueField))
			{
				oListItem.Checked=FromDBToLogic(oQueryOut.FieldGetByName(cCheckBoxValueField));
			}
			if (IsMethod(__Usual.ToObject(Owner), "GetImageIndex"))
			{
				oListItem.ImageIndex=__InternalSend(Owner, "GetImageIndex", new __Usual[] { oQueryOut });
			}
			// When both the owner and this window define GetImageIndex, the window's result is
			// assigned last and so wins.
			if (IsMethod(this, "GetImageIndex"))
			{
				oListItem.ImageIndex=Send(this, "GetImageIndex", oQueryOut);
			}
			if (IsMethod(__Usual.ToObject(Owner),"GenerateStatusBarInfo"))
			{
				// The owner is called for every row so it can gather status bar data, and
				// FlushStatusBarInfo after the loop lets it show the totals.
				__InternalSend(Owner, "GenerateStatusBarInfo", new __Usual[] { oQueryOut, this });
			}
			oListItem.ItemIndex=(int)n;
			oListView.AddItem(oListItem);
			oQueryOut.Skip(1);
			nItem+=1;
		}
		// Select First item
		if ((oListView.ItemCount)>(0))
		{
			// After filling, the first item is selected and focused.
			oListItem=(VO.ListViewItem)__Usual.ToObject(oListView.GetItemAttributes(1));
			oListItem.Selected=true;
			oListItem.Focused=true;
			oListView.SetItemAttributes(oListItem);
		}
		if (IsMethod(__Usual.ToObject(Owner),"FlushStatusBarInfo"))
		{
			__InternalSend(Owner, "FlushStatusBarInfo", new __Usual[] { this });
		}		
		return __Usual._NIL;
	}
}
