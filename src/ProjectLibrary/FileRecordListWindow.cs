/*
 * Shows the file records of one DBItem in a list view and keeps a context menu's items enabled to
 * match the selection and the read-only state. LoadFromItem stores the item, and RefreshListView
 * fills aItems from its GetFiles before the base class draws them. GetImageIndex adds icons to
 * both image lists as new document types appear and keeps aFileExtMap in the same order. Files
 * come in through New, either from an open dialog or from Drop, and a name already in the list
 * leads to an overwrite prompt instead of a new record. DoOpen sends the default action to open,
 * properties or save-as, while DisableFileService swaps the pane for a message and stops later
 * loads. DummyLevelItem is a tree placeholder whose id is built from its parent's id and which
 * neither loads nor saves.
 */
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RT;
using VO;
using System.IO;
using Microsoft.Win32;
using Torvoza.Galtenix.Classes;
using Frontend.Infrastructure.Preferences;
using Library_XSharp;
using Languages;
using Functions = XSharp.RT.Functions;
using Control = VO.Control;

public class FileRecordListWindow : DBRecordListWindow
{
	private const int DT_CENTER = 1;
	private const int DT_VCENTER = 4;
	private const int OFN_ALLOWMULTISELECT = 0x200;
	private const int OFN_SHOWHELP = 0x10;
	private const int OFN_ENABLESIZING = 0x800000;
	private const int RES_OK = 1;
	private const int ILC_MASK = 0x1;
	private const int ILC_COLOR32 = 0x20;

	/// <summary>
	/// DoOpen and MenuDisableEnable compare sDefaultAction against this symbol and the three
	/// further symbols below.
	/// </summary>
	private static readonly __Symbol SymDoOpen = new __Symbol("_DOOPEN");

	public FileRecordListWindow()
	{
	}

	public FileRecordListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, string cListHeader = null)
		: base(oOwner, oProject, cListHeader)
	{
		// A double-click opens the file; the context menu's items follow the selection.
		this.sDefaultAction = SymDoOpen;
		this.aFileExtMap = new __Array();
		this.oListView.ContextMenu = new __Usual(new FileRecordListWindowMenu(oProject, 888));
		// Images 1 to 3 (a folder, an open folder, a document) come first in both lists;
		// GetImageIndex adds each file type's icon after them.
		this.oListView.SmallImageList = new ImageList(3, new Dimension(16, 16), __Usual._NIL, ILC_COLOR32 | ILC_MASK);
		this.oListView.LargeImageList = new ImageList(3, new Dimension(32, 32), __Usual._NIL, ILC_COLOR32 | ILC_MASK);
		// Both lists get the same three icons in the same order, so one index names the same image
		// in the small and the large view.
		foreach (ImageList oImageList in new[] { this.oListView.SmallImageList, this.oListView.LargeImageList })
		{
			oImageList.Add(new Icon(new Resource_IDT_FOLDER()));
			oImageList.Add(new Icon(new Resource_IDT_FOLDER_OPEN()));
			oImageList.Add(new Icon(new Resource_IDT_DOCUMENT()));
		}
	}
	private static readonly __Symbol SymProperties = new __Symbol("_PROPERTIES");
	private static readonly __Symbol SymSaveAs = new __Symbol("_SAVEAS");
	private static readonly __Symbol SymUpdate = new __Symbol("UPDATE");

	protected DBItem oItem;
	/// <summary>
	/// Holds DocType values in the order their icons were appended, so position n in this array
	/// matches image n + 3 in both lists.
	/// </summary>
	protected __Array aFileExtMap;
	protected __Symbol sDefaultAction;

	/// <summary>
	/// Once set by DisableFileService, LoadFromItem returns at once and the list is never reloaded.
	/// </summary>
	protected bool lFileServiceDisabled = false;

	/// <summary>
	/// Write-only; the new action is used by the next DoOpen, and MenuDisableEnable reads it when
	/// it picks the menu's default item.
	/// </summary>
	public virtual __Symbol DefaultAction
	{
		set
		{
			sDefaultAction = value;
		}
	}


#region Methods

	/// <summary>
	/// One file gets a save dialog for a new name; several files get a folder dialog and are saved
	/// into that folder. Cancelling either dialog, or passing an empty array, saves nothing.
	/// </summary>
	public virtual void _DoSaveAs(__Array aFiles)
	{
		string cPath = "";
		string cFile = "";

		uint i;
		uint l;

		FileRecord oFile;

		l = Functions.ALen(aFiles);
		if (l == 0)
		{
			return;
		}

		if (l == 1)
		{
			oFile = (FileRecord)__Usual.ToObject(aFiles[0]);
			SaveAsDialog oDialog = new SaveAsDialog(new __Usual(this), oFile.Name);
			oDialog.Show();
			cFile = (string)oDialog.FileName;
			if (Functions.Empty(cFile))
			{
				return;
			}
			oFile.SaveAS(cFile);
		}
		else if (l > 1)
		{
			StandardFolderDialog oDialog = new StandardFolderDialog(new __Usual(this), Language.GetLang("LANG_CHOOSE_FOLDER"));
			oDialog.Show();
			cPath = oDialog.FolderName;
			if (!Functions.Empty(cPath))
			{
				// XSharp arrays count from 1, so the loop runs from 1 to l and indexes with i - 1.
				// Entries that are not FileRecord objects are skipped.
				for (i = 1; i <= l; i++)
				{
					if (!Functions.IsInstanceOfUsual(aFiles[(int)i - 1], "FileRecord"))
					{
						continue;
					}
					oFile = (FileRecord)__Usual.ToObject(aFiles[(int)i - 1]);
					oFile.SaveToFolder(cPath);
				}
			}
		}

		return;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DisableFileService(params __Usual[] args)
	{
		FixedText oDCFixedText;
		DialogWindow oDefaultDialog;
		// The default dialog becomes the client of pane 1. The centred text is as wide as that
		// dialog and as tall as this window's canvas less 20.
		oDefaultDialog = new DialogWindow(new __Usual(this), "IDD_DEFDLG", false);
		this.SetPaneClient(new __Usual(oDefaultDialog), 1);
		oDCFixedText = new FixedText(new __Usual(oDefaultDialog), -1, new __Usual(new Point(0, 0)), new __Usual(new Dimension(Functions.IVarGet(__Usual.ToObject(oDefaultDialog.CanvasArea), "Width"), Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 20)));
		oDCFixedText.SetDrawStyle(DT_VCENTER, true);
		oDCFixedText.SetDrawStyle(DT_CENTER, true);
		oDCFixedText.OwnerAlignment = 1408;
		oDCFixedText.TextValue = Language.GetLang("LANG_FILESERVICE_DISABLED");
		oDCFixedText.Show();
		lFileServiceDisabled = true;
	}

	public override void DoOpen(DBRecord oItem)
	{
		if (Functions.Empty((object)oItem))
		{
			return;
		}

		// Any other symbol in sDefaultAction makes a double-click do nothing. SaveAs ignores oItem
		// and works on the current selection.
		if (sDefaultAction == SymDoOpen)
		{
			this.OpenFile(oItem);
		}
		else if (sDefaultAction == SymProperties)
		{
			this.Properties(oItem);
		}
		else if (sDefaultAction == SymSaveAs)
		{
			this.SaveAs();
		}
		return;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DrawControls(params __Usual[] args)
	{
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oDragEvent" })]
	public override __Usual Drop(params __Usual[] args)
	{
		__Usual oDragEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		int nCount, i;
		__Array aFiles = new __Array(new __Usual[0]);
		if (Functions.Empty(oDragEvent))
		{
			return __Usual._NIL;
		}
		// The event's file names are read through FileName(i) from 1 to FileCount. They go to New
		// as an array, so no open dialog is shown.
		nCount = (int)Functions.IVarGet(__Usual.ToObject(oDragEvent), "FileCount");
		if (nCount == 0)
		{
			return __Usual._NIL;
		}
		for (i = 1; i <= nCount; i++)
		{
			Functions.AAdd(aFiles, Functions.Send(oDragEvent, "FileName", i));
		}
		this.New((__Usual)aFiles);
		return __Usual._NIL;
	}

	/// <summary>
	/// Folder items get image 1, FileRecords get an icon keyed by DocType, and anything else gets
	/// 0. Example: with aFileExtMap empty, the first record of a type appends its icons as image 4
	/// and returns 1 + 3 = 4. A later record of the same type finds nPos 1 and also gets 4, while
	/// the next new type gets 5.
	/// </summary>
	public override int GetImageIndex(DBRecord oItem)
	{
		int nPos;
		int iImage = 3;
		FileRecord oFile;
		if (Functions.IsInstanceOfUsual(new __Usual(oItem), "FileFolderLevelItem"))
		{
			return 1;
		}
		else if (Functions.IsInstanceOfUsual(new __Usual(oItem), "FileRecord"))
		{
			oFile = (FileRecord)oItem;
			// DocType is matched exactly, so two values that differ only in letter case take
			// separate icons.
			nPos = (int)Functions.AScanExact(this.aFileExtMap, (__Usual)oFile.DocType);
			if (nPos == 0)
			{
				Functions.Send(oListView.SmallImageList, "Add", new __Usual(oFile.SmallIcon));
				Functions.Send(oListView.LargeImageList, "Add", new __Usual(oFile.LargeIcon));
				Functions.AAdd(this.aFileExtMap, (__Usual)oFile.DocType);
				return (int)Functions.ALen(this.aFileExtMap) + iImage;
			}
			else
			{
				return nPos + iImage;
			}
		}
		return 0;
	}

	public override int GetOverlayImageIndex(DBRecord oItem)
	{
		// FileRecords supply their own overlay index; all other records get 0.
		if (Functions.IsInstanceOfUsual(new __Usual(oItem), "FileRecord"))
		{
			return ((FileRecord)oItem).OverlayIconIndex;
		}
		return 0;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual ListViewSelectionChanged(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		// The base handler runs first, so MenuDisableEnable sees the selection that is already
		// updated.
		base.ListViewSelectionChanged(oEvent);
		this.MenuDisableEnable();
		return __Usual._NIL;
	}

	public virtual bool Load(DBItem oItem, bool lForceReload)
	{
		return this.LoadFromItem(oItem, lForceReload);
	}


	public virtual bool LoadFromItem(DBItem oItem, bool lForceReload)
	{
		// Loading the item that is already shown does nothing unless lForceReload is set. While
		// the file service is disabled, no load happens at all. Every path returns true.
		if ((!Functions.Empty((object)this.oItem) && this.oItem == oItem && !lForceReload) || lFileServiceDisabled)
		{
			return true;
		}

		this.oItem = oItem;
		this.RefreshListView();
		this.MenuDisableEnable();

		return true;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] args)
	{
		__Array aFiles = this.GetSelectedDBRecords();
		bool lHasReadOnly = false;
		uint nCount = Functions.ALen(aFiles);
		// The loop stops at the first selected record whose ReadOnly is true. In that case an
		// information box is shown and nothing is deleted.
		for (uint i = 1; i <= nCount && !lHasReadOnly; i++)
		{
			lHasReadOnly = (bool)Functions.IVarGet(__Usual.ToObject(aFiles[(int)i - 1]), "ReadOnly");
		}
		if (lHasReadOnly)
		{
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_MIDAFEN_ERROR_DELETE_FILE_NO_RIGHTS"), oProject.ShellWindow);
			return;
		}
		base.Delete();
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void MenuDisableEnable(params __Usual[] args)
	{
		_Menu oMenu;
		FileRecord oFile;

		if (Functions.Empty((object)oListView))
		{
			return;
		}

		oMenu = (_Menu)__Usual.ToObject(oListView.ContextMenu);

		if (Functions.Empty((object)oMenu))
		{
			return;
		}

		// One selected FileRecord enables items 1273, 1274 and 1277, and enables 1276 only when
		// neither the window nor the file is read-only. Any other selection disables all four.
		if (this.SelectedCount == 1 && Functions.IsInstanceOfUsual(new __Usual(this.GetSelectedDBRecord()), "FileRecord"))
		{
			oFile = (FileRecord)this.GetSelectedDBRecord();
			if (!this.lReadOnly && !oFile.ReadOnly)
			{
				oMenu.EnableItem(1276);
			}
			else
			{
				oMenu.DisableItem(1276);
			}

			oMenu.EnableItem(1273);
			oMenu.EnableItem(1274);
			oMenu.EnableItem(1277);
		}
		else
		{
			oMenu.DisableItem(1273);
			oMenu.DisableItem(1274);
			oMenu.DisableItem(1277);
			oMenu.DisableItem(1276);
		}

		// With several records selected, 1274 is enabled again. 1276 is enabled only if the window
		// is writable and no selected FileRecord is read-only; records of other types do not block
		// it.
		if (this.SelectedCount > 1)
		{
			oMenu.EnableItem(1274);
			bool lFileRecord = true;
			__Array aFiles = this.GetSelectedDBRecords();
			int nCount = (int)Functions.ALen(aFiles);
			for (int i = 1; i <= nCount; i++)
			{
				if (Functions.IsInstanceOfUsual(aFiles[i - 1], "FileRecord") && ((FileRecord)__Usual.ToObject(aFiles[i - 1])).ReadOnly)
				{
					lFileRecord = false;
				}
			}
			if (!this.lReadOnly && lFileRecord)
			{
				oMenu.EnableItem(1276);
			}
			else
			{
				oMenu.DisableItem(1276);
			}
		}

		// 1279 depends only on the window's read-only flag, not on the selection.
		if (!this.lReadOnly)
		{
			oMenu.EnableItem(1279);
		}
		else
		{
			oMenu.DisableItem(1279);
		}

		// The bold default item follows sDefaultAction. The properties action leaves the default
		// unchanged.
		if (sDefaultAction == SymDoOpen)
		{
			oMenu.SetDefault(1273u);
		}
		else if (sDefaultAction == SymSaveAs)
		{
			oMenu.SetDefault(1274u);
		}
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { "oMenuInitEvent" })]
	public override __Usual MenuInit(params __Usual[] args)
	{
		__Usual oMenuInitEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		base.MenuInit(oMenuInitEvent);
		// The menu is refreshed only when the menu being opened is this window's own
		// FileRecordListWindowMenu.
		if (Functions.IsInstanceOfUsual(Functions.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"), "FileRecordListWindowMenu"))
		{
			this.MenuDisableEnable();
		}
		return __Usual._NIL;
	}

	public virtual void New(__Usual uFileName)
	{
		OpenDialog oDialog;
		string cFileName = "";

		// With no name given, a resizable open dialog that allows several files is shown. Its
		// FileName may be a string or an array.
		if (Functions.Empty(uFileName))
		{
			oDialog = new OpenDialog(new __Usual(this), "");
			oDialog.SetStyle(OFN_ALLOWMULTISELECT, true);
			oDialog.SetStyle(OFN_SHOWHELP, false);
			oDialog.SetStyle(OFN_ENABLESIZING, true);

			oDialog.Show(3);
			uFileName = oDialog.FileName;
		}

		if (Functions.Empty(uFileName))
		{
			return;
		}
		__Array aFiles;
		// An array is taken as it is and a single string is wrapped in a one-element array. Any
		// other type is logged and ignored.
		if (Functions.IsArray(uFileName))
		{
			aFiles = (__Array)__Usual.ToObject(uFileName);
		}
		else if (Functions.IsString(uFileName))
		{
			aFiles = new __Array(new __Usual[] { uFileName });
		}
		else
		{
			Library_XSharp.Functions.DebugOutput("ERROR: unknown type to upload", uFileName);
			return;
		}

		uint i;
		uint l = Functions.ALen(aFiles);


		FileRecord oFile;


		for (i = 1; i <= l; i++)
		{
			cFileName = (string)aFiles[(int)i - 1];
			uint n = 0;
			uint nItems = Functions.ALen(this.aItems);
			// Each file's bare name is compared with each listed item's Name, and the first match
			// wins. Example: "in/a.txt" becomes "a.txt", which matches an item named "a.txt" and
			// leads to the overwrite prompt.
			for (uint j = 1; j <= nItems && n == 0; j++)
			{
				if (Library_XSharp.Functions.StrEquals((string)Functions.IVarGet(__Usual.ToObject(this.aItems[(int)j - 1]), "Name"), Path.GetFileName(cFileName)))
				{
					n = j;
				}
			}
			if (n > 0)
			{
				// On yes, the existing record's content is replaced in place, so no new list entry
				// appears. On no, that file is skipped.
				if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_FILE_EXISTS"), Library_XSharp.Functions.StringMerge(Language.GetLang("LANG_OVERWRITE_FILE"), Path.GetFileName(cFileName)), this))
				{
					oFile = (FileRecord)__Usual.ToObject(this.aItems[(int)n - 1]);
					oFile.ReplaceFile(cFileName);
				}
			}
			else
			{
				// A still-new oItem is saved before NewFile is asked for a file record.
				if (oItem.IsNew)
				{
					oItem.Save();
				}

				oFile = oItem.NewFile();
				if (!Functions.Empty((object)oFile))
				{
					// The record is added to the list only when the upload succeeds.
					if (oFile.UploadFile(cFileName))
					{
						if (n == 0)
						{
							this.Add(oFile);
						}
					}
				}
				else
				{
					Library_XSharp.Functions.DebugOutput("ERROR: oItem:NewFile() returned a null object - this method must be overwritten in order to not do this.", new __Usual(oItem));
				}

			}
		}
	}

	public virtual void OpenFile(DBRecord oItem = null)
	{
		FileRecord oFile;

		// With no item given, the current selection is used.
		if (Functions.Empty((object)oItem))
		{
			oFile = (FileRecord)this.GetSelectedDBRecord();
		}
		else
		{
			oFile = (FileRecord)oItem;
		}
		if (!Functions.Empty((object)oFile))
		{
			// When opening fails but FileOperationFailed is false, the selection is offered
			// through save-as instead.
			if (!oFile.OpenFile())
			{
				if (!oFile.FileOperationFailed)
				{
					this.SaveAs();
				}
			}
		}
	}



	public virtual void PropertiesMenuCommand()
	{
		this.Properties(null);
	}


	public override DBRecord Properties(DBRecord oItem)
	{
		FileRecord oFile;

		if (Functions.Empty((object)oItem))
		{
			oFile = (FileRecord)this.GetSelectedDBRecord();
		}
		else
		{
			oFile = (FileRecord)oItem;
		}
		if (Functions.Empty((object)oFile))
		{
			return null;
		}

		// The dialog is read-only if either the window or the file is read-only. Only RES_OK
		// updates the list entry and returns the file; otherwise null is returned.
		FilePropertiesDialog oDlg = new FilePropertiesDialog(new __Usual(this), new __Usual(this.oProject), new __Usual(oFile), this.lReadOnly || oFile.ReadOnly);
		oDlg.Show();
		if (oDlg.Result == (__Usual)RES_OK)
		{
			this._UpdateItem(oFile, SymUpdate);
			return oFile;
		}
		return null;
	}



	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void RefreshListView(params __Usual[] args)
	{
		Library_XSharp.Functions.ShowWaitCursor();
		// With no item loaded, the list is emptied instead of read from GetFiles. The wait cursor
		// covers the reload and the base class's redraw.
		if (Functions.Empty((object)this.oItem))
		{
			aItems = new __Array(new __Usual[0]);
		}
		else
		{
			this.aItems = this.oItem.GetFiles();
		}
		base.RefreshListView();
		Library_XSharp.Functions.ShowNormalCursor();
		return;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Rename(params __Usual[] args)
	{
		return;
	}

	public virtual bool Save()
	{
		return true;
	}


	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void SaveAs(params __Usual[] args)
	{
		this._DoSaveAs(this.GetSelectedDBRecords());
	}


	public virtual void SetReadOnly(bool lReadOnly)
	{
		// When the preference "file-service-url2" is empty, the call changes neither the flag nor
		// drag and drop.
		if (Functions.Empty(UserPreferenceServiceExtensions.GetPreferenceValue(this.oProject.AppData, "file-service-url2")))
		{
			return;
		}

		this.lReadOnly = lReadOnly;
		// Dropping files is allowed exactly when the window is writable.
		if (lReadOnly)
		{
			this.EnableDragDropClient(false);
		}
		else
		{
			this.EnableDragDropClient(true);
		}
		return;
	}
#endregion
}


/// <summary>
/// Neither Load nor Save does anything here, and both report false.
/// </summary>
public class DummyLevelItem : LevelItem
{
	/// <summary>The placeholder child that shows a tree node can be expanded before its children are read.</summary>
	public DummyLevelItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
	{
	}

	public override string ParentStrId
	{
		get
		{
			return cParentStrId;
		}
		set
		{
			cParentStrId = value;
		}
	}

	public override string StrId
	{
		get
		{
			// The id is built from the parent's id, so each parent has its own placeholder.
			// Example: a parent "42" gives "DUMMY_CHILD_42".
			return "DUMMY_CHILD_" + cParentStrId;
		}
	}

	public override bool Load(SQLQuery oQuery)
	{
		return false;
	}

	public override bool Save()
	{
		return false;
	}
}
