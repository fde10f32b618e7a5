/*
 * Provides tree and list windows over TDB document folders. TdbSelectedFolderTreeWindow narrows
 * the tree's selection to leaf folders. TdbFolderAndMetaFolderTreeWindow adds grouping nodes whose
 * children come from a chain of factories, one per grouping level, built only when a node is
 * expanded or refreshed. It also downloads a folder's files to disk with a progress dialog, and it
 * blocks Delete on folders that are not empty. TdbFolderRecordListWindow lists what a folder's
 * GetFiles returns and hands opened folders back to the view window, while TdbFolderTreeWindow
 * loads the folders and registers each added file folder with the project's TdbManager.
 */
using System;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Gui;
using RT = XSharp.RT.Functions;
using CoreFunctions = XSharp.Core.Functions;
using LibFunctions = Library_XSharp.Functions;

public class TdbSelectedFolderTreeWindow : SelectedLevelItemTreeWindow
{
	/// <summary>
	/// TdbSelectedFolderTreeWindow(oOwner, oProject): the chosen TDB folders under the document
	/// tree's top item (TopItem).
	/// </summary>
	public TdbSelectedFolderTreeWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.oTopLevelItem = new TdbFolderTopItem(0, Language.GetLang("LANG_DOCUMENTS"), oProject);
		this.BuildTreeView();
	}

	/// <summary>
	/// Drops every selected item that has children, and the top item, from the base selection. For
	/// example, selecting the top item, a parent and its two leaf children returns only the two
	/// leaves. Each selected value is cast to TdbFolder.
	/// </summary>
	public override __Array SelectedLevels
	{
		get
		{
			__Array aSelectedItems;
			__Array aItems;

			aSelectedItems = base.SelectedLevels;
			aItems = new __Array(new __Usual[0]);

			uint l = RT.ALen(aSelectedItems);
			// X# arrays are 1-based for ALen, so the .NET indexer is shifted by one.
			for (uint i = 1; i <= l; i++)
			{
				var item = (TdbFolder)__Usual.ToObject(aSelectedItems[(int)i - 1]);
				if (!item.HasChildren && !RT.IsInstanceOf(item, "TdbFolderTopItem"))
				{
					RT.AAdd(aItems, item);
				}
			}

			return aItems;
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DeleteAll(params __Usual[] args)
	{
		// Clears the tree view and rebuilds it from the top item, so the window goes back to its
		// freshly built state.
		oTreeView.DeleteAll();
		BuildTreeView();
	}
}

public class TdbFolderAndMetaFolderTreeWindow : TdbFolderTreeWindow
{
	/// <summary>
	/// Grouping codes are carried as combo values from AddNewGrouping and matched in _AddViews.
	/// Code 3 is not offered in the dialog; it is always appended as the last level.
	/// </summary>
	private const int GroupingContracts = 1;
	private const int GroupingSystems = 2;
	private const int GroupingClassifications = 3;
	private const int GroupingFolderClassifications = 4;

	private const int VK_DELETE = 0x2E;
	private const int VK_F5 = 0x74;

	/// <summary>
	/// Refresh never rebuilds these two grouping nodes, and a new grouping placed under oInFolder
	/// is not limited to documented folders. oSerial supplies ids for new grouping nodes.
	/// </summary>
	protected TdbGroupByFolder oOutFolder;
	protected TdbGroupByFolder oInFolder;
	protected Serial oSerial;

	/// <summary>
	/// After a successful add, a grouping node with a factory gets a dummy child. Refresh treats a
	/// dummy first child as not yet built, and the real children are produced later through
	/// GetFactoryForExpandingItem.
	/// </summary>
	public override bool _AddLevelItem(LevelItem oLevelItem)
	{
		bool lResult;

		lResult = base._AddLevelItem(oLevelItem);

		if (lResult)
		{
			if (RT.IsInstanceOf(oLevelItem, "TdbGroupByFolder"))
			{
				var oItem = (TdbGroupByFolder)oLevelItem;

				if (oItem.Factory != null)
				{
					CreateDummyItem(oItem);
				}
			}
		}

		return lResult;
	}

	/// <summary>
	/// Turns the grouping codes into a linked chain of factories, each pointing to the next through
	/// NextLevelFactory, and stores the head on a new grouping node. For example, codes {2, 3} give
	/// the name "&lt;system&gt; / &lt;types&gt;" and the chain System to Classifications. An empty
	/// array leaves the node's factory null, so _AddLevelItem adds no dummy child.
	/// </summary>
	public virtual void _AddViews(TdbGroupByFolder oAddToFolder, __Array aFactories, Serial oSerial, bool lLimitToOnlyDocumentedFolders)
	{
		TdbGroupByFolderFactory oLF = null;
		string cName;
		uint i;
		uint l;

		TdbGroupByFolderFactory oFactory = null;
		TdbGroupByFolder oGroupBy;
		TdbGroupByFolderFactory oPrevFactory;

		cName = "";

		l = RT.ALen(aFactories);
		cName = "";
		oPrevFactory = null;

		for (i = 1; i <= l; i++)
		{
			if (i > 1)
			{
				cName += " / ";
			}

			if (aFactories[(int)i - 1] == GroupingContracts)
			{
				cName += Language.GetLang("LANG_CONTRACT");
				oFactory = new TdbGetContractsFactory(oProject, oSerial);
			}
			else if (aFactories[(int)i - 1] == GroupingSystems)
			{
				cName += Language.GetLang("LANG_SYSTEM");
				oFactory = new TdbGetSystemClassificationFactory(oProject, oSerial);
			}
			else if (aFactories[(int)i - 1] == GroupingClassifications)
			{
				cName += Language.GetLang("LANG_TFM_TYPES");
				oFactory = new TdbGetClassificationsFactory(oProject, oSerial);
			}
			else if (aFactories[(int)i - 1] == GroupingFolderClassifications)
			{
				cName += Language.GetLang("LANG_MIDAFEN_PRODUCT_FOLDER");
				oFactory = new TdbGetFolderClassificationFactory(oProject, oSerial);
			}

			// Every level in the chain gets the same documented-folder limit.
			oFactory.LimitToOnlyDocumentedFolders = lLimitToOnlyDocumentedFolders;
			if (i == 1)
			{
				oLF = oFactory;
			}
			else
			{
				// oPrevFactory was set by the previous pass, so this link is made only from the
				// second level on.
				oPrevFactory.NextLevelFactory = oFactory;
			}

			oPrevFactory = oFactory;
		}

		// The oSerial parameter here shadows the field of the same name.
		oGroupBy = new TdbGroupByFolder(oSerial.NextVal, cName, oProject);
		oGroupBy.Factory = oLF; // top

		oAddToFolder.AppendChild(oGroupBy);
		AddLevelItem(oGroupBy);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void AddNewGrouping(params __Usual[] args)
	{
		__Array aList;
		__Array aValues;
		__Array aDialogValues;
		DynamicGUIDialog oDialog;

		// Classifications are left out of the choices because they are always added as the final
		// level.
		aList = new __Array(new __Usual[] {
					new __Array(new __Usual[] { Language.GetLang("LANG_CONTRACT"), GroupingContracts }),
					new __Array(new __Usual[] { Language.GetLang("LANG_SYSTEM"), GroupingSystems }),
					new __Array(new __Usual[] { Language.GetLang("LANG_MIDAFEN_PRODUCT_FOLDER"), GroupingFolderClassifications })
				});

		oDialog = new DynamicGUIDialog(this, 1, Language.GetLang("LANG_NEW_GROUPING"),
				new __Array(new __Usual[] { Language.GetLang("LANG_GROUP_BY2") + " 1", Language.GetLang("LANG_GROUP_BY2") + " 2", Language.GetLang("LANG_GROUP_BY2") + " 3" }),
				new __Array(new __Usual[] { "CB", "CB", "CB" }),
				new __Array(new __Usual[] { aList, aList, aList }),
				true);

		oDialog.Show();

		if (oDialog.Result == 1) // IDOK
		{
			aDialogValues = oDialog.Values;
			aValues = new __Array(new __Usual[0]);
			uint l = RT.ALen(aDialogValues);
			for (uint i = 1; i <= l; i++)
			{
				// Blank combo slots are skipped, so the chosen levels keep their order. For
				// example, System, blank, Contract gives {2, 1, 3} once code 3 is appended.
				if (!RT.Empty(aDialogValues[(int)i - 1]))
				{
					RT.AAdd(aValues, aDialogValues[(int)i - 1]);
				}
			}

			RT.AAdd(aValues, GroupingClassifications);

			// The new grouping goes under the selected node, which is cast to TdbGroupByFolder.
			// The documented-folder limit is on unless that node is oInFolder.
			_AddViews((TdbGroupByFolder)GetSelectedLevelItem(), aValues, oSerial, (object)GetSelectedLevelItem() != (object)oInFolder);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DownloadFiles(params __Usual[] args)
	{
		TdbFolder item;
		string path;
		StandardFolderDialog oFolderDialog;
		__Array aFiles;
		__Array aFolderEntry;
		__Array aFolderFiles;
		uint i, j, l;
		ProgressBarMLDialog oPBD;
		bool lAbort;
		FileRecord file;
		long totalSize;

		// Only the top item or a file folder can be downloaded; any other selection returns
		// silently.
		item = (TdbFolder)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeView.GetSelectedItem()), "Value"));
		if (!RT.IsInstanceOf(item, "TdbFolderTopItem") && !RT.IsInstanceOf(item, "TdbFileFolder"))
		{
			return;
		}

		oFolderDialog = new StandardFolderDialog(this, Language.GetLang("LANG_CHOOSE_FOLDER"));
		oFolderDialog.Show();
		path = oFolderDialog.FolderName;

		// Cancelling the folder dialog leaves the path empty and ends the download before the wait
		// cursor or progress dialog appears.
		if (RT.Empty(path))
		{
			return;
		}

		LibFunctions.ShowWaitCursor();

		oPBD = new ProgressBarMLDialog(oProject.ShellWindow, 600, 300, true, true);
		oPBD.Show(3);

		aFiles = new __Array(new __Usual[0]);
		// Each entry filled in here is read as {target folder path, array of FileRecord}.
		item.GetFilesAndFoldersArray(path, aFiles);

		// The first pass sums CompressedSize so the progress range covers all bytes, and the
		// second pass advances by each file's size. For example, files of 300 and 700 give a range
		// of 1 to 1000, and progress stands at 300 after the first file.
		totalSize = 0;
		l = RT.ALen(aFiles);
		for (i = 1; i <= l; i++)
		{
			aFolderEntry = (__Array)__Usual.ToObject(aFiles[(int)i - 1]);
			aFolderFiles = (__Array)__Usual.ToObject(aFolderEntry[1]);
			j = RT.ALen(aFolderFiles);
			for (uint k = 1; k <= j; k++)
			{
				file = (FileRecord)__Usual.ToObject(aFolderFiles[(int)k - 1]);
				totalSize += file.CompressedSize;
			}
		}

		oPBD.Range = new VO.Range(1, totalSize);
		lAbort = false;
		for (i = 1; i <= l; i++)
		{
			// A cancel inside the file loop only ends that loop, so this check stops the outer
			// loop at the next folder.
			if (oPBD.IsCanceled || lAbort)
			{
				break;
			}

			aFolderEntry = (__Array)__Usual.ToObject(aFiles[(int)i - 1]);
			path = (string)aFolderEntry[0];
			oPBD.AppendProgress(path);
			// The target folder is created if it is missing. A non-zero DirMake result shows the
			// DOS error text and stops all remaining folders.
			if (!System.IO.Directory.Exists(path) && CoreFunctions.DirMake(path) != 0)
			{
				new ErrorBox(__Usual._NIL, "Unable to create directory: " + path + "\r\n\r\n" + CoreFunctions.DosErrString(CoreFunctions.FError())).Show(3);
				break;
			}

			aFolderFiles = (__Array)__Usual.ToObject(aFolderEntry[1]);
			j = RT.ALen(aFolderFiles);
			for (uint k = 1; k <= j; k++)
			{
				if (oPBD.IsCanceled)
				{
					break;
				}

				file = (FileRecord)__Usual.ToObject(aFolderFiles[(int)k - 1]);
				oPBD.AppendProgress(path + "\\" + file.Name);
				// A failed save sets lAbort so the folder loop also ends.
				if (!file.SaveToFolder(path))
				{
					lAbort = true;
					break;
				}

				oPBD.AdvanceProgressSteps((int)file.CompressedSize);
			}
		}

		// Every break leads here, so the cursor and the progress dialog are always restored once
		// they were opened.
		LibFunctions.ShowNormalCursor();
		oPBD.EndDialog();
	}

	/// <summary>
	/// Only grouping nodes expand through a factory. CreateItemsForLevelItem tells the shared
	/// factory which node to fill, and null is returned when the node has no factory left.
	/// </summary>
	public override LevelItemFactory GetFactoryForExpandingItem(LevelItem oParentLevelItem)
	{
		if (!RT.IsInstanceOf(oParentLevelItem, "TdbGroupByFolder"))
		{
			LibFunctions.DebugOutput("ERROR: unknown parent level item", RT.AsString(oParentLevelItem));

			return null;
		}

		var oItem = (TdbGroupByFolder)oParentLevelItem;

		if (oItem.Factory == null)
		{
			LibFunctions.DebugOutput("ERROR: no more factories - at bottom?");
			return null;
		}

		var oFactory = (TdbGroupByFolderFactory)oItem.Factory;

		oFactory.CreateItemsForLevelItem = oItem;

		return oFactory;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
	public override __Usual OnKey(params __Usual[] args)
	{
		// Missing Clipper-style arguments default to NIL.
		int nArgs = args == null ? 0 : args.Length;
		__Usual oCon = nArgs < 1 ? __Usual._NIL : args[0];
		__Usual wKeyCode = nArgs < 2 ? __Usual._NIL : args[1];

		TreeViewItem oItem;
		LevelItem oLevelItem;

		// Delete is swallowed, without calling the base, when nothing is selected, when the top
		// item is selected, when a folder has children, or when a file folder still has files.
		// Otherwise the key is passed on.
		if (wKeyCode == VK_DELETE)
		{
			oItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
			if (oItem == null || oItem.Value == oTopLevelItem)
			{
				return __Usual._NIL;
			}

			oLevelItem = (LevelItem)__Usual.ToObject(oItem.Value);

			if (RT.IsInstanceOf(oLevelItem, "TdbFolder"))
			{
				var oTdbFolder = (TdbFolder)oLevelItem;
				if (RT.ALen(oTdbFolder.Children) > 0)
				{
					return __Usual._NIL;
				}

				if (RT.IsInstanceOf(oTdbFolder, "TdbFileFolder"))
				{
					if (!RT.Empty(((TdbFileFolder)oTdbFolder).GetFiles()))
					{
						return __Usual._NIL;
					}
				}
			}
		}

		// The base handles the key first, and F5 then rebuilds the selected grouping node.
		base.OnKey(oCon, wKeyCode);

		if (wKeyCode == VK_F5)
		{
			Refresh();
		}

		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void Refresh(params __Usual[] args)
	{
		TdbGroupByFolder oItem;
		TreeViewItem oChild;
		LevelItem oLevelItem;
		TdbGroupByFolderFactory oFactory;
		TreeViewItem oSelTVI;

		oLevelItem = GetSelectedLevelItem();
		oSelTVI = GetSelectedItem();

		if (RT.IsInstanceOf(oLevelItem, "TdbGroupByFolder") && oSelTVI != null)
		{
			oItem = (TdbGroupByFolder)oLevelItem;

			oChild = (TreeViewItem)__Usual.ToObject(oSelTVI.FirstChild); // the first child must be folder or file, NOT the dummy

			if (oChild == null)
			{
				return;
			}

			if (RT.IsInstanceOfUsual(oChild.Value, "DummyLevelItem"))
			{
				return;
			}

			if ((object)oLevelItem == (object)oInFolder || (object)oLevelItem == (object)oOutFolder)
			{
				return;
			}

			TreeViewItem oNextItem;

			while (oChild != null)
			{
				// The sibling is read before the current item is deleted from the tree.
				oNextItem = (TreeViewItem)__Usual.ToObject(oChild.NextSibling);

				oItem.RemoveChild((LevelItem)__Usual.ToObject(oChild.Value));

				oTreeView.DeleteItem(oChild);

				oChild = oNextItem;
			}

			oFactory = (TdbGroupByFolderFactory)oItem.Factory;
			oFactory.CreateItemsForLevelItem = oItem;
			// The query is rebuilt for this node before _BuildLevelItems runs it.
			oFactory.BuildQueryAndParams();

			if (!_BuildLevelItems(oFactory))
			{
				LibFunctions.DebugOutput("ERROR: An error occurred when building items");
			}
		}
	}
}

public class TdbFolderRecordListWindow : DBRecordListWindow
{
	protected TdbViewWindow oViewWindow;
	protected TdbFolder oItem;

	/// <summary>TdbFolderRecordListWindow(oViewWindow, oProject): the subfolders of the chosen TDB folder; opening one selects it in the view window.</summary>
	public TdbFolderRecordListWindow(TdbViewWindow oViewWindow, Project oProject) : base(oViewWindow, oProject)
	{
		this.oViewWindow = oViewWindow;
		// One column shows the Name field, with a width of 40.
		this.ListViewColumFields = new __Array(new __Usual[] { "Name" });
		this.ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_FOLDER") });
		this.ListViewColumWidth = new __Array(new __Usual[] { 40 });
		BuildListView();
	}

	/// <summary>
	/// A null record means the list's current selection is used. Only TdbFolder records are opened,
	/// by selecting the same item in the view window.
	/// </summary>
	public override void DoOpen(DBRecord oItem)
	{
		if (oItem == null)
		{
			oItem = GetSelectedDBRecord();
		}

		if (RT.IsInstanceOf(oItem, "TdbFolder"))
		{
			var item = (TdbFolder)oItem;
			oViewWindow.SelectLevelItem(item);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oDragEvent" })]
	public override __Usual Drop(params __Usual[] args)
	{
		LibFunctions.InformationBox(Language.GetLang("LANG_CHOOSE_SUB_FOLDER"), Language.GetLang("LANG_MIDAFEN_CHOOSE_A_LEAF_FOLDER"), this);

		return __Usual._NIL;
	}

	public override int GetImageIndex(DBRecord oItem)
	{
		if (RT.IsInstanceOf(oItem, "TdbFolder"))
		{
			// TreeImageIndex is shifted down by one for the list's images, and records that are
			// not folders use image 0.
			return ((TdbFolder)oItem).TreeImageIndex - 1;
		}

		return 0;
	}

	/// <summary>
	/// Reloading the same folder without lForceReload returns at once without re-reading. A null
	/// item empties the list, and the result is always true.
	/// </summary>
	public virtual bool Load(DBItem oItem, bool lForceReload)
	{
		if (this.oItem != null && (object)this.oItem == (object)oItem && !lForceReload)
		{
			return true;
		}

		LibFunctions.ShowWaitCursor();

		this.oItem = (TdbFolder)oItem;

		if (oItem == null)
		{
			aItems = new __Array(new __Usual[0]);
		}
		else
		{
			aItems = oItem.GetFiles();
		}

		RefreshListView();

		LibFunctions.ShowNormalCursor();

		return true;
	}
}

namespace Torvoza.Galtenix.Gui
{
	public class TdbFolderTreeWindow : PartialLevelItemTreeWindow
	{
		public TdbFolderTreeWindow()
		{
		}

		/// <summary>
		/// TdbFolderTreeWindow(oOwner, oProject, lGetOnlyComponentFolders): the TDB document folders
		/// under their top item, loaded as they are opened; only product (component) folders when
		/// lGetOnlyComponentFolders is set.
		/// </summary>
		public TdbFolderTreeWindow(object oOwner, Project oProject, bool lGetOnlyComponentFolders = false)
			: base(oOwner, oProject)
		{
			// The tree has a single factory level, and the component-only flag is handed to that
			// factory.
			var oFactory = new TdbFileFolderFactory(new __Usual(oProject));
			oFactory.GetOnlyComponentFolders = lGetOnlyComponentFolders;
			this.aBuildFactories = new __Array(new __Usual[] { new __Usual(oFactory) });
			this.oTopLevelItem = new TdbFolderTopItem(0, Language.GetLang("LANG_DOCUMENTS"), oProject);
			this.BuildTreeView();
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public virtual void Edit(params __Usual[] args)
		{
			// avoid crash when no more items (only dummy)
			if (GetSelectedLevelItem() == null)
			{
				return;
			}

			DynamicGUIDrawer oDrawer;
			DynamicDrawerDBRecordDialog oDialog;
			GUIElementDBItemContainer oFieldDBItemContainer;

			oDrawer = new DynamicGUIDrawer();
			oFieldDBItemContainer = new GUIElementDBItemContainer();

			// Name, Position and the product-folder flag are bound by symbol to fields of the
			// selected record.
			oDrawer.Add(
							Language.GetLang("LANG_NAME"),
								oFieldDBItemContainer.bind(new GUIElementText(), new __Symbol("TEXTVALUE"), new __Symbol("NAME"))
					);

			oDrawer.Add(
							Language.GetLang("LANG_POSITION"),
								oFieldDBItemContainer.bind(new GUIElementNumeric(2, 0), new __Symbol("VALUE"), new __Symbol("POSITION"))
					);

			oDrawer.Add(
							Language.GetLang("LANG_MIDAFEN_PRODUCT_FOLDER"),
								oFieldDBItemContainer.bind(new GUIElementLogical(), new __Symbol("VALUE"), new __Symbol("ISCOMPONENTFOLDER"))
					);

			oDialog = new DynamicDrawerDBRecordDialog(this, oDrawer, oFieldDBItemContainer,
				GetSelectedLevelItem(), Language.GetLang("LANG_EDIT"), null, false);
			oDialog.Show();

			if (oDialog.Result == 1) // IDOK
			{
				// The record is saved only on OK, and the tree item is then updated to show the
				// new values.
				oDialog.DBRecord.Save();
				UpdateTreeViewItem(null);
			}
		}

		/// <summary>
		/// Each added tree item that holds a TdbFileFolder is registered with the project's
		/// TdbManager; other items are ignored.
		/// </summary>
		public override void PostAdd(TreeViewItem oTVI)
		{
			var oManager = (TdbManager)oProject.TdbManager;

			if (RT.IsInstanceOfUsual(oTVI.Value, "TdbFileFolder"))
			{
				oManager.AddFolder((TdbFileFolder)__Usual.ToObject(oTVI.Value));
			}
		}
	}
}
