/*
 * Shows one project's systems, components, standard components and document folders in three
 * panes: navigation in pane 1, a list in pane 2 and detail tabs in pane nDetailTabPane. The
 * navigation window reports what the user picks through LevelItemChanged and the
 * navigationtabchanged Notify event. These swap which list window and tab window fill panes 2 and
 * 3, and set the mode flags that most commands check first. List windows report selections through
 * ListSelectionChanged and ListSelectionChangedMultiple, which choose and load the right tab
 * window. Drag and drop runs StartDrag, then MouseDrag on each move, then MouseButtonUp, all
 * sharing the drag fields of the base class. Systems can also be moved between projects, and each
 * user's default contract is stored in user_preference.
 */
using galteNix;
using System;
using System.Linq;
using XSharp;
using VO;
using Torvoza.Galtenix.Library;
using Functions = XSharp.RT.Functions;

public class TdbViewWindow : SplitWinWithDragAndDrop
{
	/// <summary>
	/// Win32 edit and window style bits set on the quick search edit in _AddTdbCompSysToolbar: the
	/// border and want-return styles are switched off and automatic horizontal scrolling is
	/// switched on.
	/// </summary>
	private const int WS_BORDER = 0x00800000;
	private const int ES_WANTRETURN = 0x1000;
	private const int ES_AUTOHSCROLL = 0x0080;
	/// <summary>
	/// Style value passed to the ComboBox constructor for the user view filter.
	/// </summary>
	private const int UserViewsComboBoxStyle = 2;
	/// <summary>
	/// Show state passed to every modal dialog this window opens.
	/// </summary>
	private const int DialogShowState = 3;

	protected Torvoza.Galtenix.Classes.Project oProject;
	protected TdbSystemNavigationWindows oNavWindow;
	/// <summary>
	/// Tree filter text stored by the treefilterchanged notification and passed to
	/// GetSystemsByClassification and GetComponentsByClassification. It stays unassigned until the
	/// first such notification.
	/// </summary>
	protected string cSystemFilter;
	
	/// <summary>
	/// View type names read once from tdb_user_view_type, with an empty first entry so the combobox
	/// can show no filter. If the query fails, the array is left unassigned.
	/// </summary>
	protected __Array aViewTypes;
	/// <summary>
	/// Set before the query runs, so the view types are read at most once per window, even though
	/// the toolbar is rebuilt each time the user leaves the standard component view.
	/// </summary>
	protected bool lViewTypesLoaded;
	protected ComboBox oUserViewsCB;
	
	protected bool lFakeDragEvent;
	/// <summary>
	/// Reading the flag also clears it, so a true value is seen by one read only. For example,
	/// after setting it to true the first get returns true and the next returns false.
	/// </summary>
	public virtual bool FakeDragEvent {
		get { if (this.lFakeDragEvent)
			{
				var result = true;
				this.lFakeDragEvent = false;
				return result;
			}
			return false;
		} set { this.lFakeDragEvent = value;} 
	}
	
	/// <summary>
	/// Created again each time the compsys toolbar is built. OnKey focuses it, and Search returns
	/// focus to it when nothing is found.
	/// </summary>
	protected SearchSingleLineEdit oQuickSearchSLE;
	
	/// <summary>
	/// The system/component list or the standard component list, whichever last filled pane 2. The
	/// file and folder lists are tracked in oCurrentFileFolderList and are never assigned here.
	/// </summary>
	protected AbstractTdbListWindow oListWindow;
	
	protected TdbListWindow oCompSysListWindow;
	/// <summary>
	/// The tab window now in pane nDetailTabPane. ListSelectionChanged,
	/// ListSelectionChangedMultiple and the navigationtabchanged event swap it. Save, drops and the
	/// reload notifications act on it.
	/// </summary>
	protected TdbTabWindow oTabWindow;
	protected TdbComponentTabWindow oComponentTabWindow;
	protected TdbSystemTabWindow oSystemTabWindow;
	protected TdbMultipleElementsTabWindow oMultipleComponentTabWindow;
	/// <summary>
	/// Tab window to restore when the user comes back to the system tree or a search. It is saved
	/// whenever another navigation tab is chosen.
	/// </summary>
	protected TdbTabWindow oLastCompSysTabWin;
	protected TdbStandardComponentListWindow oStandardComponentList;
	protected TdbStandardComponentTabWindow oStandardComponentTabWindow;
	protected FileRecordListWindow oFileList;
	protected TdbFolderRecordListWindow oFolderList;
	/// <summary>
	/// The file or folder list last placed in pane 2 for the folder tree. It starts as the folder
	/// list.
	/// </summary>
	protected DBRecordListWindow oCurrentFileFolderList;
	/// <summary>
	/// After a navigationtabchanged event, at most one of lFileListTabSelected,
	/// lStandardComponentListSelected and lSystemTreeSelected is true. The constructor starts with
	/// the system tree flag set.
	/// </summary>
	protected bool lFileListTabSelected;
	protected bool lStandardComponentListSelected;
	
	protected bool lSystemTreeSelected;
	/// <summary>
	/// Computed by LevelItemChanged. Notify reads it again when the user returns to the system
	/// tree, so the new-system button matches the last chosen level item.
	/// </summary>
	protected bool lEnableAddSystem;
	private int nDetailTabPane;
	
	/// <summary>
	/// TdbViewWindow(oOwner, oProject): the Midafen window of the project in three panes: the
	/// navigation (system tree, standard components, document folders), the list (systems and
	/// components, standard components, or files and folders) and the detail tabs of the list's
	/// selection, under the TDB toolbar with its quick search and view filter. It starts on the
	/// system tree.
	/// </summary>
	public TdbViewWindow(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, true, false)
	{
		this.oProject = oProject;
		this.Caption = Languages.Language.GetLang("LANG_MIDAFEN");
		this.Layout = new Dimension(3, 1);
		this.nDetailTabPane = 3;
		this.EnableStatusBar(true);
		var oMenu = new _Menu(new __Usual(oProject), 6);
		this.Menu = oMenu;

		this.oNavWindow = new TdbSystemNavigationWindows(this, oProject);
		this.oCompSysListWindow = new TdbListWindow(this, oProject);
		// Both list windows share the project's Midafen window cache.
		this.oCompSysListWindow.WindowCache = oProject.MidafenWindowCache;
		this.oStandardComponentList = new TdbStandardComponentListWindow(this, oProject);
		this.oStandardComponentList.WindowCache = oProject.MidafenWindowCache;
		this.oSystemTabWindow = new TdbSystemTabWindow(this, oProject);
		this.oComponentTabWindow = new TdbComponentTabWindow(this, oProject);
		this.oStandardComponentTabWindow = new TdbStandardComponentTabWindow(this, oProject);
		this.oMultipleComponentTabWindow = new TdbMultipleElementsTabWindow(this, oProject);
		this.oFileList = new TdbFileRecordListWindow(this, oProject);
		this.oFolderList = new TdbFolderRecordListWindow(this, oProject);
		// Starts with the folder list so that, before any folder is chosen, the folder tree tab
		// has a list to put in pane 2.
		this.oCurrentFileFolderList = this.oFolderList;

		this.SetPaneClient(this.oNavWindow, 1);
		this.oListWindow = this.oCompSysListWindow;
		this.SetPaneClient(this.oListWindow, 2);
		this.oTabWindow = this.oSystemTabWindow;
		// The first tab window is also the one restored when returning to the system tree from
		// another navigation tab.
		this.oLastCompSysTabWin = this.oTabWindow;
		this.SetPaneClient(this.oTabWindow, this.nDetailTabPane);
		this.lSystemTreeSelected = true;
		this._AddTdbCompSysToolbar(oMenu, false);
		// The window menu's items moving chosen systems to another project or fetching them from
		// one (DoMoveSystemToAnotherProject).
		oMenu.Add(Languages.Language.GetLang("LANG_MOVE_SYSTEMS_TO_OTHER_PROJECT"), f._movesystemstootherproject, 2, true, 6);
		oMenu.Add(Languages.Language.GetLang("LANG_GET_SYSTEMS_FROM_OTHER_PROJECT"), f._getsystemsfromotherproject, 2, true, 6);
	}

	public virtual bool IsStandardComponentView { get { return this.lStandardComponentListSelected; } }
	/// <summary>
	/// Assigns a list only in system tree mode. In any other mode an empty array is assigned
	/// instead, so the list is cleared rather than filled with systems. Search and _SearchAdvanced
	/// bypass this setter and assign oListWindow.Items directly.
	/// </summary>
	public virtual __Array ListItems
	{
		set
		{
			Library_XSharp.Functions.ShowWaitCursor();
			if (!lSystemTreeSelected) // Only set list items when looking at project (or search)
			{
					Library_XSharp.Functions.DebugOutput("ERROR: Assigning components and systems when not in search or tree selected");
					value = new __Array();
			}
			this.oListWindow.Items = value;
			Library_XSharp.Functions.ShowNormalCursor();
		}
	}
	/// <summary>
	/// Same guard as ListItems, for the standard component view. Outside that view the list is
	/// cleared.
	/// </summary>
	public virtual __Array StdListItems
	{
		set
		{
			Library_XSharp.Functions.ShowWaitCursor();
			if (!lStandardComponentListSelected)
			{
				Library_XSharp.Functions.DebugOutput("ERROR: Trying to assign standard components, but std list is not selected");
				value = new __Array();
			}
			this.oListWindow.Items = value;
			Library_XSharp.Functions.ShowNormalCursor();
		}
	}


	/// <summary>
	/// Builds the toolbar for the systems and components view. It is called by the constructor and
	/// again by Notify when leaving the standard component view, whose own toolbar replaced this
	/// one. The view types are loaded on the first call only. Buttons, the quick search band and
	/// the view filter band are then recreated every time.
	/// </summary>
	public virtual void _AddTdbCompSysToolbar(_Menu oMenu, bool lShowIfcButtons)
	{
		if (!lViewTypesLoaded)
		{
			this.lViewTypesLoaded = true;
			var oSQLQuery = new SQLQuery("SELECT * FROM tdb_user_view_type ORDER BY type ",new __Array(), false);
			if (oSQLQuery.Success)
			{
				// The empty first entry comes before the types, which are added in the query's
				// order.
				this.aViewTypes = new __Array("");
				while (!oSQLQuery.EOF)
				{
					Functions.AAdd(this.aViewTypes, Library_XSharp.Functions.FromDBToString(oSQLQuery.FieldGetByName("type")));
					oSQLQuery.Skip(1);
				}
			}
			else {
				Library_XSharp.Functions.DebugOutput("ERROR: Unable to build userviews combobox");
			} oSQLQuery.Close();
		}
		var oToolbar = new _ToolbarWithIcons(this.oProject, 6);
		
		oToolbar.AppendItemAID(1230, new Resource_IDT_COMPONENT(), oMenu);
		oToolbar.AppendItemAID(1240, new Resource_IDT_SYSTEM(), oMenu);
		oToolbar.AppendItemAID(1239, new Resource_IDT_DISC_BLUE(), oMenu);
		Torvoza.Galtenix.Classes.TdbManager tdbMgr = (Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager;
		// The maintenance routine and supplier buttons exist only when EnableDV is set. The
		// maintenance routine button also needs IsShowMaintenanceRoutinesForMidafen.
		if(tdbMgr.EnableDV){
			if(this.oProject.IsShowMaintenanceRoutinesForMidafen) {
				oToolbar.AppendItemAID(1301, new Resource_IDT_DOCUMENT(), oMenu);
			}
			oToolbar.AppendItemAID(1154, new Resource_IDT_SUPPLIER(), oMenu);
		}
		oToolbar.AppendItemAID(1292, new Resource_IDT_FIND(), oMenu);
		oToolbar.AppendItemAID(1263, new Resource_IDT_DOCUMENT(), oMenu);
		oToolbar.AppendItemAID(1390, new Resource_IDT_DOCUMENT(),oMenu);

		// The toolbar is stored on the menu's Toolbar property, and the value returned is also
		// kept as this window's ToolBar.
		this.ToolBar = Functions.IVarPut(__Usual.ToObject(this.Menu), "Toolbar", oToolbar);
		// The search button gets a drop-down menu built from the project, its manager and the
		// window menu.
		oToolbar.EnableButtonDropDown(1292, new SearchDropDownMenu(this.oProject, 3, tdbMgr, oMenu), false);
		
		this.oQuickSearchSLE = new SearchSingleLineEdit(this, -1, new Point(0, 0), new Dimension(20,150));
		this.oQuickSearchSLE.SetStyle(WS_BORDER, false);
		this.oQuickSearchSLE.SetStyle(ES_WANTRETURN, false);
		this.oQuickSearchSLE.SetStyle(ES_AUTOHSCROLL, true);
		this.oQuickSearchSLE.ToolTipText = Languages.Language.GetLang("LANG_PRESS_ENTER_TO_SEARCH") + "\r\n" + Languages.Language.GetLang("LANG_SEARCH_IN_NAME_OR_NUMBER");
		this.oQuickSearchSLE.SetCueBanner(Languages.Language.GetLang("LANG_F3_BRINGS_YOU_HERE"));

		oToolbar.AddBand(f._searchband, this.oQuickSearchSLE, -1, 80, 20, Languages.Language.GetLang("LANG_QUICK_SEARCH"));

		this.oUserViewsCB = new ComboBox(this, -1, new Point(), new Dimension(200,20), UserViewsComboBoxStyle);
		oToolbar.AddBand(f._userviewsfilter, this.oUserViewsCB, -1, 100, 20, Languages.Language.GetLang("LANG_VIEW_FILTER"));
		this.oUserViewsCB.FillUsing(this.aViewTypes);
		// Selects the first item, which is the empty entry when the view types loaded, so no view
		// filter is active at start.
		this.oUserViewsCB.CurrentItemNo = 1;
	}


	public virtual void OpenSupplierWindow(params __Usual[] arguments)
	{
		new SupplierViewWindowStarter ().Start (this.oProject);
	}

	/// <summary>
	/// After the import dialog closes, the system cache is cleared before the tree is rebuilt, so
	/// the tree reads systems again.
	/// </summary>
	public virtual void ImportSystemsAndComponentsFromExcel()
	{
		new StartSystemAndComponentImporterDialog().Start(this.oProject);
		((Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager).ClearSystemCache();
		this.oNavWindow.RebuildSystemTree();
	}
	
	public virtual void AddComponent(params __Usual[] arguments)
	{
		this._AddComponent(null);
	}
	/// <summary>
	/// Works only in system tree mode. With no system passed, the target system comes from the
	/// list's selected record: a system is used as it is and a component gives its System. Any
	/// other record, or no selection, ends quietly. After the dialog returns result 1, each chosen
	/// component is added to the list.
	/// </summary>
	public virtual void _AddComponent(Torvoza.Galtenix.Classes.TdbAbstractSystem oSystem)
	{
		if(!this.lSystemTreeSelected)
			return;        
		if (Functions.Empty(oSystem))
		{
			this.oListWindow.SetFocus();
			var oRecord = this.oListWindow.GetSelectedDBRecord();
			if (Functions.Empty(oRecord))
				return;            
			if (Functions.IsInstanceOfUsual(oRecord, f._tdbsystem))
				oSystem = (Torvoza.Galtenix.Classes.TdbAbstractSystem)oRecord;
			else if (Functions.IsInstanceOfUsual(oRecord,f._tdbcomponent))
				oSystem = ((Torvoza.Galtenix.Classes.TdbComponent)oRecord).System;
			else
				return;
		}
		if (Functions.Empty(oSystem))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: empty system - not adding component");
			return;            
		}
		var oNewComponentDlg = new TdbAddComponentDialog(this, this.oProject, oSystem);
		oNewComponentDlg.Show(DialogShowState);
		if((oNewComponentDlg).Result==1)
		{
			var aSelectedComponents = oNewComponentDlg.SelectedItems;
			// VO arrays are counted from 1 with ALen, while the C# indexer starts at 0, hence
			// nIndex-1.
			for(var nIndex=1; nIndex<=Functions.ALen(aSelectedComponents); nIndex++)
			{
				this.oListWindow.Add((Torvoza.Galtenix.Classes.DBRecord)__Usual.ToObject(aSelectedComponents[nIndex-1]));
			}
		}
	}
	public virtual void AddLevelItem(Torvoza.Galtenix.Classes.TdbLevelItem oLevelItem)
	{
		this.oNavWindow.AddLevelItem(oLevelItem);
	}
	public virtual void AddStandardComponent(params __Usual[] arguments)
	{
		// Deleting and adding standard components work only while the standard component list is
		// the active view.
		if(!this.lStandardComponentListSelected)
			return;
		this.oStandardComponentList.AddStandardComponent();
	}
	public virtual void AddSystem(params __Usual[] arguments)
	{
		this.oNavWindow.AddSystem();
	}
	/// <summary>
	/// Both menu commands share DoMoveSystemToAnotherProject. The flag says whether the current
	/// project is the source or the target.
	/// </summary>
	public virtual void MoveSystemsToOtherProject(params __Usual[] arguments)
	{
		this.DoMoveSystemToAnotherProject(true);
	}

	public virtual void GetSystemsFromOtherProject(params __Usual[] arguments)
	{
		this.DoMoveSystemToAnotherProject(false);
	}

	/// <summary>
	/// Offers every other project, matched by Number, as name/object pairs in a combobox whose
	/// default is the first one. With fewer than two projects no dialog is shown. Returns null on
	/// cancel, on an empty choice and when there are too few projects.
	/// </summary>
	private Torvoza.Galtenix.Classes.Project GetProjectToMoveToOrFrom()
	{
		var aProjects = this.oProject.VOAppData.Projects;
		var nProjectCount = Functions.Len(aProjects);
		if(nProjectCount >= 2)
		{
			var aProjectsForBox = new __Array();
			for(var nIndex=1; nIndex<=nProjectCount; nIndex++)
			{
				var oProject = 	(Torvoza.Galtenix.Classes.Project)__Usual.ToObject(aProjects[nIndex-1]);
				if(oProject.Number != this.oProject.Number) // Exclude current project
				{
					Functions.AAdd(aProjectsForBox, new __Array(oProject.Name, oProject));
				}
			}
			var oProjectChoiceDialog = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_CHOOSE_PROJECT"), 
						new DynamicGUIDrawer()
							.Add(Languages.Language.GetLang("LANG_PROJECT"), new GUIElementComboBox(aProjectsForBox, 4){DefaultVal=aProjectsForBox[0][1]}));
			oProjectChoiceDialog.Show(DialogShowState);
			if(oProjectChoiceDialog.Result != 1)
				return null;
			var oChosenProject = (Torvoza.Galtenix.Classes.Project)__Usual.ToObject(oProjectChoiceDialog.Values[0]);
			if(Functions.Empty(oChosenProject))
				return null;
			return oChosenProject;
		}
		return null;
	}
	
	private __Array GetSystemsToMove(Torvoza.Galtenix.Classes.Project oFromProject)
	{
		var oChooseSystemsToMoveToOtherProjectDialog = new TdbChooseSystemDialog(this, oFromProject);
		// The caption is suffixed with the source project's name in brackets, so the user sees
		// which project the systems come from.
		oChooseSystemsToMoveToOtherProjectDialog.Caption += " (" + oFromProject.Name + ")";
		oChooseSystemsToMoveToOtherProjectDialog.Show(DialogShowState);
		if(oChooseSystemsToMoveToOtherProjectDialog.Result != 1)
			return null;
		return oChooseSystemsToMoveToOtherProjectDialog.SelectedItems;
	}
	
	/// <summary>
	/// Moving out (lFromCurrent true): systems are chosen from this project first, then the target
	/// project, and a new TdbManager is built for that target. Fetching in: the source project is
	/// chosen first, then its systems, and this project's own manager is used. In both cases the
	/// contract list and default come from the target project's manager. Any cancel before the
	/// contract dialog ends without changes.
	/// </summary>
	private void DoMoveSystemToAnotherProject(bool lFromCurrent)
	{
		Torvoza.Galtenix.Classes.Project oToProject;
		Torvoza.Galtenix.Classes.TdbManager oTdbManager;
		__Array aSelectedSystems;
		if (lFromCurrent)
		{
			aSelectedSystems = this.GetSystemsToMove(this.oProject);
			if(Functions.Empty(aSelectedSystems))
				return;
			oToProject = this.GetProjectToMoveToOrFrom();
			if(Functions.Empty(oToProject))
				return;
			oTdbManager = new Torvoza.Galtenix.Classes.TdbManager(oToProject);
		}
		else
		{
			var oFromProject = this.GetProjectToMoveToOrFrom();
			if(Functions.Empty(oFromProject))
				return;
			aSelectedSystems = this.GetSystemsToMove(oFromProject);
			if(Functions.Empty(aSelectedSystems))
				return;
			oTdbManager = (Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager;
			oToProject = this.oProject;
		}
		var aContracts = oTdbManager.Contracts;
		var cDefaultNo = oTdbManager.DefaultContractNo;
		var oDrawerProperties = new DrawerProperties();
		oDrawerProperties.ColumnWidth = new __Array(new __Usual[] { 300 });
		var oContractChoiceDialog = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_CHOOSE_CONTRACT"), new DynamicGUIDrawer(oDrawerProperties)
							.Add("Velg hvilken kontrakt systemet og dets komponenter som flyttes skal få. Alle som flyttes får denne uavhengig av tidligere kontrakt.")
							.Add(Languages.Language.GetLang("LANG_CONTRACT"), new GUIElementComboBox(aContracts, 4){DefaultVal = cDefaultNo} ));
		oContractChoiceDialog.ElementAlignment = new __Array(new __Usual[] { 1 });
		oContractChoiceDialog.Show(DialogShowState);
		// Stops on cancel, or when the dialog returns no values.
		if(oContractChoiceDialog.Result != 1 || Functions.Empty(oContractChoiceDialog.Values))
			return;
		var cChosenContractNo = (string)oContractChoiceDialog.Values[0];
		var nMaxProgress = Functions.ALen(aSelectedSystems);

		var oProgressBar = new ProgressBarDialog(this.oProject.ShellWindow);
		oProgressBar.Icon = new Icon(new Resource_IDT_HOUR_GLASS(), __Usual._NIL, 16, 16);
		oProgressBar.Show(DialogShowState);
		oProgressBar.Range = new VO.Range(0,nMaxProgress);
		oProgressBar.UnitSize = 1;
		// Runs one move_system query per system, moving the progress bar by one unit and showing
		// the system's Number. On the first failed query the loop stops. Systems moved before it
		// are not undone here. The progress dialog is closed and the tree refreshed in both cases.
		for (var i = 1; i <= nMaxProgress; i++)
		{
			var oSystem = (Torvoza.Galtenix.Classes.TdbSystem)__Usual.ToObject(aSelectedSystems[i-1]);
			oProgressBar.AppendProgress(oSystem.Number);
			// Parameters in order: the system's ID, the target project's Number and the chosen
			// contract number.
			var oSQL = new SQLQuery("SELECT move_system(?,?,?) ", new __Array(oSystem.ID, oToProject.Number, cChosenContractNo), new __Array(false, false, true));
			if(!oSQL.Success)
			{
				oSQL.Close();
				break;
			}
			oSQL.Close();
		}
		oProgressBar.EndDialog(1);
		this.oNavWindow.RefreshSystemTree();
	}
	
	/// <summary>
	/// Returns true at once for users without limited contracts, or when a default contract is
	/// already set. Otherwise the user is asked to choose one. The result of that dialog is ignored
	/// and the contract is checked again, so false with a message comes only when it is still
	/// empty.
	/// </summary>
	public static bool CanShowMidafenWindow(Torvoza.Galtenix.Classes.Project oCurrentProject, object oCurrentOwner)
	{
		var tdbManager = (Torvoza.Galtenix.Classes.TdbManager)oCurrentProject.TdbManager;
		if(!tdbManager.UserHasLimitedContracts)
			return true;
		if (!Functions.Empty(tdbManager.GetContractNo("")))
			return true;        
		TdbViewWindow.ChooseDefaultContractNo(oCurrentProject, oCurrentOwner);
		if (Functions.Empty(tdbManager.GetContractNo("")))
		{
			System.Windows.MessageBox.Show(Languages.Language.GetLang("LANG_MUST_CHOOSE_DEFAULT_CONTRACT_WHEN_LIMITED_USER_WORKING_IN_MIDAFEN"),
				Languages.Language.GetLang("LANG_ERROR"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
			return false;
		}           
		return true;
	}
	
	/// <summary>
	/// The contract dialog is owned by the project's shell window when there is one, and otherwise
	/// by this window's Owner.
	/// </summary>
	public virtual void ChooseDefaultContractNo()
	{
		object oOwner;
		if(Functions.Empty(this.oProject.ShellWindow))
		{
			oOwner = __Usual.ToObject(this.Owner);
		}
		else{
			oOwner = this.oProject.ShellWindow;
		}
		TdbViewWindow.ChooseDefaultContractNo(this.oProject, oOwner);
	}
	
	/// <summary>
	/// The per-user default is kept as a user_preference row keyed by project,
	/// "midafen-default-contract-no" and CURRENT_USER. Clearing the value deletes the row. Changing a
	/// non-empty value updates it. Setting a value where there was none inserts it. The cached
	/// DefaultContractNo changes only after the query succeeds, so the cache and the database stay
	/// in step. Cancel or no change returns true without writing.
	/// </summary>
	private static bool ChooseDefaultContractNo(Torvoza.Galtenix.Classes.Project oCurrentProject, object oCurrentOwner)
	{
		Torvoza.Galtenix.Classes.TdbManager tdbManager = (Torvoza.Galtenix.Classes.TdbManager)oCurrentProject.TdbManager;
		var cChosenContractNo = "";
		var aContracts = tdbManager.Contracts; var cContractNo = "";
		cContractNo = tdbManager.DefaultContractNo;
		var oDrawerProperties = new DrawerProperties();
		oDrawerProperties.ColumnWidth = new __Array(new __Usual[] { 400 });
		var oContractChoiceDialog = new DynamicGUIDialog(new __Usual(oCurrentOwner), 1, Languages.Language.GetLang("LANG_CHOOSE_CONTRACT"),
			new DynamicGUIDrawer(oDrawerProperties)
			.Add(Languages.Language.GetLang("LANG_CHOOSE_CONTRACT_DESC"))
			.Add(Languages.Language.GetLang("LANG_CONTRACT"), new GUIElementComboBox(aContracts, 4){DefaultVal=cContractNo}));
		oContractChoiceDialog.Size = new Dimension(450, 300);
		oContractChoiceDialog.ElementAlignment = new __Array(new __Usual[] { 1 });
		oContractChoiceDialog.Show(DialogShowState);
		if(oContractChoiceDialog.Result == 1)
		{
			cChosenContractNo = (string)oContractChoiceDialog.Values[0];
			// Choosing the value already stored writes nothing.
			if(cChosenContractNo != cContractNo)
			{
				SQLQuery oSQL;
				// Example: stored "" and chosen "K1" falls through to the INSERT, while stored
				// "K1" and chosen "" takes the DELETE.
				if(Functions.Empty(cChosenContractNo) && !Functions.Empty(cContractNo))
				{
					oSQL = new SQLQuery("DELETE FROM user_preference WHERE project_id=? and key=? and username=CURRENT_USER",
						new __Array(oCurrentProject.Number, "midafen-default-contract-no"), false);
				}
				else if(!Functions.Empty(cChosenContractNo) && !Functions.Empty(cContractNo)){
					oSQL = new SQLQuery("UPDATE user_preference SET value = ? WHERE project_id=? and key =? and username=CURRENT_USER",
						new __Array(cChosenContractNo, oCurrentProject.Number, "midafen-default-contract-no"), false);
				}
				else
				{
					oSQL = new SQLQuery("INSERT INTO user_preference(project_id, key, value, username) VALUES (?,?,?, CURRENT_USER)",
						new __Array(oCurrentProject.Number, "midafen-default-contract-no", cChosenContractNo), false);
				}
				if(!oSQL.Success)
				{
					oSQL.Close();
					return false;
				}
				oSQL.Close();
				tdbManager.DefaultContractNo = cChosenContractNo;
			}
		}
		return true;
	}
	
	public virtual void Delete(params __Usual[] arguments)
	{
		if(!this.lStandardComponentListSelected)
			return;
		this.oStandardComponentList.Delete();
	}

	/// <summary>
	/// Fills the list for a classification. A wrong object type, or a classification without system
	/// children when lRecursive is false, gives an empty list. Otherwise systems are fetched with
	/// the tree filter. When lIncludeComponents is set and there are systems, each system is
	/// followed in the list by its own components, and its component collection is rebuilt from
	/// them. Components whose SystemID matches no fetched system are left out.
	/// </summary>
	public virtual void FillListFromClassification(Torvoza.Galtenix.Classes.TdbSystemClassification oClassification, bool lIncludeComponents, bool lRecursive)
	{
		var aSystems = new __Array ();
		var aComplete = new __Array ();
		var aComponents = new __Array ();

        if (!Functions.IsInstanceOfUsual(oClassification, f._tdbsystemclassification))
        {
            Library_XSharp.Functions.DebugOutput("ERROR: Object must be of type tdbSystemClassification");
            this.oListWindow.Items = aComplete;
            // The normal cursor is restored here even though no wait cursor was set on this path.
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }
 
        Library_XSharp.Functions.ShowWaitCursor();
        

        if (!oClassification.HasSystemChildren && !lRecursive)
        {
            this.oListWindow.Items = aComplete;
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }
 
        var oTdbMgr = (Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager;

        aSystems = oTdbMgr.GetSystemsByClassification(oClassification.ID, this.cSystemFilter, lRecursive);

        if (lIncludeComponents && Functions.ALen(aSystems) > 0)
        {
            aComponents = (__Array)oTdbMgr.GetComponentsByClassification(oClassification.ID, this.cSystemFilter, lRecursive);
            for (var i = 1; i <= Functions.ALen(aSystems); i++)
            {
                var oTdbSys = (Torvoza.Galtenix.Classes.TdbSystem)__Usual.ToObject(aSystems[i - 1]);
                oTdbSys.ClearComponents();

                Functions.AAdd(aComplete, oTdbSys);

                // Scanning from the end lets ADel and ASize remove a matched component without
                // skipping the next one. Each component is placed once, and later systems scan
                // fewer entries. Example: components [A(s1), B(s2), C(s1)] give the list s1, C, A,
                // s2, B, so each system's components appear in reverse of the fetched order.
                var j = Functions.ALen(aComponents);
                while (j >= 1)
                {
                    if (oTdbSys.ID == Functions.IVarGet(__Usual.ToObject(aComponents[(int)j - 1]), "SystemID"))
                    {
                        oTdbSys.AddComponent((Torvoza.Galtenix.Classes.TdbComponent)__Usual.ToObject(aComponents[(int)j - 1]));
                        Functions.AAdd(aComplete, aComponents[(int)j - 1]);

                        Functions.ADel(aComponents, j);
                        Functions.ASize(aComponents, Functions.ALen(aComponents) - 1);
                    }
                    j--;
                }
            }
        }
        else
        {
            aComplete = aSystems;
        }
        // Only a TdbListWindow is told which classification it is showing.
        if (Functions.IsInstanceOfUsual(this.oListWindow, f._tdblistwindow))
        {
            ((TdbListWindow)this.oListWindow).Classification = oClassification;
        }
        this.oListWindow.Items = aComplete;

        Library_XSharp.Functions.ShowNormalCursor();

	}

    /// <summary>
    /// Sets button states and fills pane 2 for the chosen navigation item. A classification with
    /// system children enables search and add-system. A classification without any children enables
    /// only add-system. A folder disables both and loads folders or files. A system enables both
    /// and lists itself with its components. Any other item leaves both disabled. Buttons 1240 and
    /// 1230 are then enabled or disabled to match.
    /// </summary>
    public virtual void LevelItemChanged(Torvoza.Galtenix.Classes.LevelItem oLI, TreeViewItem oOldTVI, TreeViewItem oNewTVI)
    {
        lEnableAddSystem = false;

        Torvoza.Galtenix.Classes.TdbSystemClassification oSysClass = null;

		bool lEnableSearchButton = false;

        if (Functions.IsInstanceOfUsual(oLI, f._tdbsystemclassification))
        {
            oSysClass = (Torvoza.Galtenix.Classes.TdbSystemClassification)oLI;
            if (oSysClass.HasSystemChildren)
            {
				lEnableSearchButton = true;
                lEnableAddSystem = true;
            }
            else
            {
                if (Functions.ALen(oSysClass.Children) == 0)
                    lEnableAddSystem = true;
            }
        }

        if (Functions.IsInstanceOfUsual(oLI, f._tdbfolder))
        {
			lEnableSearchButton = false;
            lEnableAddSystem = false;

            // The previous file or folder list is hidden, and pane 2 is reassigned only when the
            // needed list differs from the one shown.
            if (oLI.HasChildren) // Fill listview with subfolders
            {
                if (this.oCurrentFileFolderList != this.oFolderList)
                {
                    this.oCurrentFileFolderList.Hide();
                    this.oCurrentFileFolderList = oFolderList;
                    this.SetPaneClient(this.oCurrentFileFolderList, 2);
                }
                this.oFolderList.Load(oLI, false);

            }
            else // Fill with files
            {
                if (this.oCurrentFileFolderList != this.oFileList)
                {
                    this.oCurrentFileFolderList.Hide();
                    this.oCurrentFileFolderList = oFileList;
                    this.SetPaneClient(this.oCurrentFileFolderList, 2);
                }
                
                this.oFileList.Load(oLI, false);

            }
        }

        if (Functions.IsInstanceOfUsual(oLI, f._tdbsystemclassification))
        {
            // Choosing a tree node drops any search level from the tree and marks the list as no
            // longer filled from a search.
            this.oNavWindow.RemoveSearchLevelFromSysTree();
            this.oCompSysListWindow.ListFilledFromSearch = false;
            FillListFromClassification(oSysClass, true, false);

        }
        else if (Functions.IsInstanceOfUsual(oLI, f._tdbsystem))
        {
            this.oNavWindow.RemoveSearchLevelFromSysTree();
            this.oCompSysListWindow.ListFilledFromSearch = false;
            var oSys = (Torvoza.Galtenix.Classes.TdbSystem)oLI;
            oSys.ClearComponents();

            // The list shows the system itself first, then its components.
            var aCompls = new __Array(oSys);
            Library_XSharp.Functions.AAppend(aCompls, oSys.Components);

            lEnableAddSystem = true;
			lEnableSearchButton = true;

			Library_XSharp.Functions.ShowWaitCursor();

            this.oListWindow.Items = aCompls;

            Library_XSharp.Functions.ShowNormalCursor();

        }

        if (lEnableAddSystem)
            Functions.Send(this.Menu, "EnableItem", 1240); // new system button
        else
            Functions.Send(this.Menu, "DisableItem", 1240);

        if (lEnableSearchButton)
            Functions.Send(this.Menu, "EnableItem", 1230);
        else
            Functions.Send(this.Menu, "DisableItem", 1230);
    }

    /// <summary>
    /// The base handler runs first. Only a change in the user view combobox is handled here: its
    /// text goes to the component tab window and the list window, under a wait cursor.
    /// </summary>
    public override __Usual ListBoxSelect(params __Usual[] arguments)
    {
        var oEvt = arguments == null || arguments.Length < 1 ? __Usual._NIL : arguments[0];
        var oControl = (Control)__Usual.ToObject(!Functions.IsNil(oEvt) ? Functions.IVarGet(__Usual.ToObject(oEvt), "Control") : __Usual._NIL);
        base.ListBoxSelect(oEvt);
        if (oControl == this.oUserViewsCB)
        {
            Library_XSharp.Functions.ShowWaitCursor();
            this.oComponentTabWindow.UserViewTypeChanged((string)this.oUserViewsCB.CurrentText);
            this.oListWindow.UserViewTypeChanged((string)this.oUserViewsCB.CurrentText);
            Library_XSharp.Functions.ShowNormalCursor();
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Remembers the focused control and asks the current tab window to close before switching.
    /// Systems, components and standard components each get their own tab window, which is swapped
    /// into the detail pane only when it is not already there. Any other item, including an empty
    /// one, is loaded into whatever tab window is current. If loading moved the focus, it is put
    /// back on the remembered control.
    /// </summary>
    public virtual void ListSelectionChanged(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        var oFocus = VOGUIClasses.Functions.GetFocusedObject();
        this.oTabWindow.QueryClose();
        if (Functions.IsInstanceOfUsual(oItem, f._tdbsystem))
        {
            if (!Functions.IsInstanceOfUsual(this.oTabWindow, f._tdbsystemtabwindow))
            {
                this.oTabWindow.Hide();
                this.oTabWindow = this.oSystemTabWindow;                
                this.SetPaneClient(this.oTabWindow, nDetailTabPane);
                this.oTabWindow.Show();
            }
        }
        else if (Functions.IsInstanceOfUsual(oItem, f._tdbcomponent))
        {
            if (!Functions.IsInstanceOfUsual(this.oTabWindow, f._tdbcomponenttabwindow))
            {
                this.oTabWindow.Hide();
                this.oTabWindow = this.oComponentTabWindow;
                this.SetPaneClient(this.oTabWindow, nDetailTabPane);
                this.oTabWindow.Show();
            }
        }
        else if (Functions.IsInstanceOfUsual(oItem, f._tdbstandardcomponent))

        {
            if (!Functions.IsInstanceOfUsual(this.oTabWindow, f._tdbstandardcomponenttabwindow))
            {
                this.oTabWindow.Hide();
                this.oTabWindow = this.oStandardComponentTabWindow;
                this.SetPaneClient(this.oTabWindow, nDetailTabPane);
                this.oTabWindow.Show();
            }
        }
        this.oTabWindow.Load(oItem, false);
        // Button 1230 is enabled only for a system or component while the list has items and a
        // selection.
        if ((Functions.IsInstanceOfUsual(oItem, f._tdbsystem) || Functions.IsInstanceOfUsual(oItem, f._tdbcomponent)) &&
            this.oListWindow.ListView.ItemCount > 0 && Functions.ALen(this.oListWindow.GetSelectedDBRecords()) > 0)
        {
            Functions.Send(this.Menu, "EnableItem", 1230);
        }
        else
            Functions.Send(this.Menu, "DisableItem", 1230);
        if(!Functions.Empty(oItem))
            Functions.Send(this.Menu, "EnableItem", 1239);
        else
            Functions.Send(this.Menu, "DisableItem", 1239);
        if(oFocus != VOGUIClasses.Functions.GetFocusedObject() && !Functions.Empty(oFocus) && Functions.IsMethod(oFocus, f._setfocus))
        {
            Functions.Send(oFocus, f._setfocus);
        }
    }
    
    /// <summary>
    /// Acts only in system tree mode, and only when more than one selected item is a system or
    /// component. Otherwise single-selection handling stays in effect. The system and component tab
    /// windows are cleared, and the multiple elements tab window is loaded with the whole array,
    /// including any items of other types.
    /// </summary>
    public virtual void ListSelectionChangedMultiple(__Array aItems)
    {
        if(!this.lSystemTreeSelected)
            return;
        var nItems = Functions.ALen(aItems);
        var nSysAndCompItems = 0;
        for(var i=1; i<=nItems; i++)
        {
            if(Functions.IsInstanceOfUsual(aItems[i-1],f._tdbcomponent)||Functions.IsInstanceOfUsual(aItems[i-1],f._tdbsystem))
                nSysAndCompItems++;
        }
        if(nSysAndCompItems <= 1)
            return;
        this.oTabWindow.QueryClose();
        Functions.Send(this.Menu, "DisableItem", 1230);
        
        if (!Functions.IsInstanceOfUsual(this.oTabWindow, f._tdbmultipleelementstabwindow))
        {
            this.oTabWindow.Hide();
            this.oTabWindow = this.oMultipleComponentTabWindow;
            this.SetPaneClient(this.oTabWindow, nDetailTabPane);
            // When first swapped in, the multiple elements window is loaded with an empty array
            // before it is shown. It is then loaded with the real items below.
            oMultipleComponentTabWindow.LoadMultiple(new __Array());
            this.oTabWindow.Show();
        }
        this.oSystemTabWindow.Load(__Usual._NIL, false);
        this.oComponentTabWindow.Load(__Usual._NIL, false);
        oMultipleComponentTabWindow.LoadMultiple(aItems);
    }

	/// <summary>
	/// The base handler runs first. Saved search menu items, those with ItemId above 2048 and a
	/// savedsearch hyperlabel, run _SearchAdvanced with the result stored in the label's Cargo.
	/// Items 1123 and 1124 step through the detail tabs. Items 1091 and 1092 move the list
	/// selection to a neighbouring item.
	/// </summary>
	public override __Usual MenuCommand(params __Usual[] arguments)
	{
		var oEvent = arguments == null || arguments.Length < 1 ? __Usual._NIL : arguments[0];
		base.MenuCommand(oEvent);
		var oPane = (DbItemTabWindow)__Usual.ToObject(this.GetPaneClient(nDetailTabPane));
		if(!Functions.Empty(oEvent) && Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") > 2048 && !Functions.Empty(Functions.IVarGet(__Usual.ToObject(oEvent), "HyperLabel")) && Functions.IVarGet(__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oEvent), "HyperLabel")), "NameSym") == f._savedsearch)
		{
			var oHL = (HyperLabelWithCargo)__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oEvent), "HyperLabel"));

			this._SearchAdvanced((Torvoza.Galtenix.Classes.SearchViewWindowResult)__Usual.ToObject(oHL.Cargo));
		}
		if (Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1123)
		{
			oPane.SelectNextTab(true);
		}
		else if (Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1124)
		{
			oPane.SelectNextTab(false);
		}
		else if (Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1092 || Functions.IVarGet(__Usual.ToObject(oEvent), "ItemID") == 1091)
		{
			// Moving the selection needs an AbstractTdbListWindow in pane 2 and a selected item.
			// Otherwise nothing happens.
			if(!Functions.IsInstanceOfUsual(this.GetPaneClient(2), f._abstracttdblistwindow))
				return __Usual._NIL;
			var oListwindow = ((AbstractTdbListWindow)__Usual.ToObject(this.GetPaneClient(2)));
			var oSelectedListViewItem = (ListViewItem)__Usual.ToObject(oListwindow.ListView.GetSelectedItem());
			if (Functions.Empty(oSelectedListViewItem))
				return __Usual._NIL;            
			// The first argument is false for 1092 and true for 1091. One neighbour is requested,
			// counted from the selected item's index.
			var aSiblings = oListwindow.GetNextListItems(Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") != 1092, 1, oSelectedListViewItem.ItemIndex);
			if (Functions.ALen(aSiblings) == 0)
				return __Usual._NIL;
			var oSibling = (ListItemDesc)__Usual.ToObject(aSiblings[0]);
			var oSibbLV = (ListViewItem)__Usual.ToObject(oListwindow.ListView.GetItemAttributes(oSibling.Index));
			if (Functions.Empty(oSibbLV))
				return __Usual._NIL;
			var oOwner = VOGUIClasses.Functions.GetFocusedObject();
			// The current tab window's data is saved before the selection moves. The return value
			// of Save is not checked.
			this.Save();
			
			// The selected item is fetched again by index, then written back with Selected and
			// Focused cleared before the neighbour is selected, focused and scrolled into view.
			oSelectedListViewItem = (ListViewItem)__Usual.ToObject(oListwindow.ListView.GetItemAttributes(oSelectedListViewItem.ItemIndex));
			oSelectedListViewItem.Selected = false;
			oSelectedListViewItem.Focused = false;
			oListwindow.ListView.SetItemAttributes(oSelectedListViewItem);

			oSibbLV.Selected = true;
			oSibbLV.Focused = true;
			oListwindow.ListView.SetItemAttributes(oSibbLV);
			oListwindow.ListView.EnsureVisible(oSibbLV.ItemIndex, false);
			if (!Functions.Empty(oOwner) && Functions.IsMethod(oOwner, f._setfocus))
			{
				Functions.Send(oOwner, f._setfocus);
			}
		}
		else
			return __Usual._NIL;
		return __Usual._NIL;
	}

	/// <summary>
	/// Ends the drag image, then drops the dragged objects on the tab window if the button is
	/// released over it. Otherwise the navigation window gets the release when the point is inside
	/// it. The tab window is checked first, so it wins where the two boxes overlap. The navigation
	/// drag state and mouse capture are ended in every case.
	/// </summary>
	public override __Usual MouseButtonUp(params __Usual[] arguments)
	{
		var oEvent = arguments == null || arguments.Length < 1 ? __Usual._NIL : arguments[0];
		var uResult = base.MouseButtonUp(oEvent);
		if(this.oDragImageList != null)
			this.oDragImageList.EndDrag();
		var oBox = new BoundingBox(this.oTabWindow.Origin, this.oTabWindow.Size);
		if(oBox.PointInside(Functions.IVarGet(__Usual.ToObject(oEvent), "Position")))
		{
			this.oTabWindow.DropObjects(this.aDragObjects);
		}
		else if((oBox = new BoundingBox(this.oNavWindow.Origin, this.oNavWindow.Size)).PointInside(Functions.IVarGet(__Usual.ToObject(oEvent), "Position"))){

			this.oNavWindow.MouseButtonUp(oEvent, this.aDragObjects);
		}
		this.oNavWindow.EndDragDrop();
		VOWin32APILibrary.Functions.ReleaseCapture();
		return uResult;
	}

	/// <summary>
	/// With no drag window this is an ordinary mouse drag for the base class. During a drag, the
	/// drag image is entered on the first move after StartDrag and moved on every move. The move is
	/// then passed to whichever of the tab, navigation or list window contains the cursor, checked
	/// in that order.
	/// </summary>
	public override __Usual MouseDrag(params __Usual[] arguments)
	{
		var oEvt = arguments != null && arguments.Length >= 1 ? arguments[0] : __Usual._NIL;
		if (Functions.Empty(this.oDragWindow))
		{
			return base.MouseDrag(oEvt);
		}
		this.oDragImageList = (ImageList)__Usual.ToObject(this.oDragWindow.DragImageList);
		if(this.oDragImageList != null)
		{
			if(this.lDragFirst)
			{
				this.oDragImageList.DragLeave();
				this.oDragImageList.DragEnter(Functions.IVarGet(__Usual.ToObject(oEvt), "Position"), this);
				this.lDragFirst = false;
			}
			this.oDragImageList.DragMove(Functions.IVarGet(__Usual.ToObject(oEvt), "Position"),this);
		}
		var oTabAt = new BoundingBox(this.oTabWindow.Origin, this.oTabWindow.Size);
		if(oTabAt.PointInside(Functions.IVarGet(__Usual.ToObject(oEvt), "Position")))
		{
			this.oTabWindow.MouseDrag(oEvt, this.aDragObjects);
		}
		else if((oTabAt = new BoundingBox(this.oNavWindow.Origin, this.oNavWindow.Size)).PointInside(Functions.IVarGet(__Usual.ToObject(oEvt), "Position")))
		{
			// The drag image is hidden while the navigation window handles the move and shown
			// again afterwards, so the navigation window can draw without the image in the way.
			if(this.oDragImageList != null)
				this.oDragImageList.DragLeave();
			this.oNavWindow.MouseDrag(oEvt, this.aDragObjects);
			if(this.oDragImageList != null)
				this.oDragImageList.DragEnter(Functions.IVarGet(__Usual.ToObject(oEvt), "Position"),this);
		}
		else if((oTabAt = new BoundingBox(this.oListWindow.Origin, this.oListWindow.Size)).PointInside(Functions.IVarGet(__Usual.ToObject(oEvt), "Position")))
		{
			this.oListWindow.MouseDrag(oEvt, this.aDragObjects);
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Dispatches change notifications by event symbol. Events it does not know are ignored and
	/// return NIL.
	/// </summary>
	public virtual unsafe __Usual Notify(params __Usual[] arguments)
	{
		var oEvent = arguments == null || arguments.Length < 1 ? __Usual._NIL : arguments[0];
		var oExtra = arguments == null || arguments.Length < 2 ? __Usual._NIL : arguments[1];
		if(oEvent == f._save)
		{
			this.oListWindow.UpdateItem((Torvoza.Galtenix.Classes.DBItem)__Usual.ToObject(oExtra));
			if(Functions.IsInstanceOf(__Usual.ToObject(oExtra), f._tdblevelitem))
			{
				this.oNavWindow.UpdateItem((Torvoza.Galtenix.Classes.TdbLevelItem)__Usual.ToObject(oExtra));
			}
		}
		else if(oEvent == f._add)
		{
			if(this.lStandardComponentListSelected)
			{
				this.oListWindow.UpdateItem((Torvoza.Galtenix.Classes.DBItem)__Usual.ToObject(oExtra));
			}
		}
		else if (oEvent == f._newstandardcomponentadded)
		{
			this.oStandardComponentTabWindow.NewStandardComponentAdded((Torvoza.Galtenix.Classes.DBItem)__Usual.ToObject(oExtra));
		}
		else if (oEvent == f._treefilterchanged)
		{
			// The new filter takes effect on the next FillListFromClassification. The list is
			// cleared at once.
			this.cSystemFilter = (string)oExtra;
			this.oListWindow.Clear();
		}
		else if (oEvent == f._spesificationdatachanged)
		{
			this.oTabWindow.ReloadSpesification();
		}
		else if (oEvent == f._standardcomponentchanged)
		{
			this.oTabWindow.ReloadStandardComponentData();
			this.oTabWindow.ReloadSpesification();
		}
		else if (oEvent == f._listviewisempty)
		{
			this.oTabWindow.Load(__Usual._NIL, false);
		}
		else if (oEvent == f._navigationtabchanged)
		{
			// Remembers whether the standard component view was active, so the compsys toolbar is
			// rebuilt only when leaving that view.
			var lOldStdComponentListStatus = this.lStandardComponentListSelected;
			this.lStandardComponentListSelected = false;
			this.lSystemTreeSelected = false;
			this.oCompSysListWindow.ListFilledFromSearch = false;	
			// Every tab change first disables the new-system and search buttons. They are enabled
			// again only for the system tree, with new-system depending on the last
			// LevelItemChanged.
			Functions.Send(this.Menu, "DisableItem", 1240); // New System button
			Functions.Send(this.Menu, "DisableItem", 1292);	// Search button
			Functions.Send(this.ToolBar, "DisableItem", 1292); // Search button
			this.lFileListTabSelected = false;

			if(oExtra == f._systemtree)
			{
				this.lSystemTreeSelected = true;
                if (lEnableAddSystem)
                    Functions.Send(this.Menu, "EnableItem", 1240);
                Functions.Send(this.Menu, "EnableItem", 1292);
				Functions.Send(this.ToolBar, "EnableItem", 1292);
			}

			var oHLCurrentListWindow = this.GetPaneClient(2);
			// Returning to the system tree or a search puts back the compsys list and the last
			// compsys tab window if pane 2 held something else. Any other tab saves the current
			// tab window first. Example: with the system tab shown, choosing standard components
			// saves it, and choosing the system tree again restores it to the detail pane.
			if(oExtra == f._systemtree || oExtra == f._search)
			{
				if(__Usual.ToObject(oHLCurrentListWindow) != this.oCompSysListWindow)
				{
					this.SetPaneClient(this.oCompSysListWindow, 2);
					this.oListWindow = this.oCompSysListWindow;
					if(!Functions.Empty(this.oLastCompSysTabWin))
						this.oTabWindow = this.oLastCompSysTabWin;
					this.SetPaneClient(this.oTabWindow, this.nDetailTabPane);
				}
			}
			else {
				this.oLastCompSysTabWin = this.oTabWindow;
			}


			if(oExtra == f._standardcomponents)
			{
				this.lStandardComponentListSelected = true;
				this.oListWindow = this.oStandardComponentList;
				this.SetPaneClient(this.oStandardComponentList, 2);
				this.SetPaneClient(this.oStandardComponentTabWindow, this.nDetailTabPane);
				// Window updates are locked while the toolbar is swapped and unlocked with a zero
				// handle, to stop the window redrawing mid-swap.
				VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
				this.ToolBar = Functions.IVarPut(__Usual.ToObject(this.Menu), "Toolbar", new TdbViewWindowStdComponentToolbar(this.oProject, 6));
				VOWin32APILibrary.Functions.LockWindowUpdate((void*)IntPtr.Zero);

			}
			else if (lOldStdComponentListStatus)
			{
				VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
				this._AddTdbCompSysToolbar((_Menu)__Usual.ToObject(this.Menu), false);
				VOWin32APILibrary.Functions.LockWindowUpdate((void*)IntPtr.Zero);
			}
			
			// The folder tree hides toolbar bands 1 and 2 and the detail pane, and shows the
			// current file or folder list. Every other tab shows the bands and the detail pane
			// again.
			if(oExtra == f._foldertree)
			{
				Functions.Send(this.ToolBar, "ShowBand", 1, false);
				Functions.Send(this.ToolBar, "ShowBand", 2, false);
				this.lFileListTabSelected = true;
				this.HidePane(this.nDetailTabPane);
				this.SetPaneClient(this.oCurrentFileFolderList, 2);
				this.oFileList.RefreshListView();
			}
			else
			{
				Functions.Send(this.ToolBar, "ShowBand", 1, true);
				Functions.Send(this.ToolBar, "ShowBand", 2, true);
				this.lFileListTabSelected = false;
				this.ShowPane(this.nDetailTabPane);
				
			}
		}
		return __Usual._NIL;
	
	}

	public virtual __Usual OnKey(params __Usual[] arguments)
	{
		var oControl = arguments != null && arguments.Length >= 1 ? arguments[0] : __Usual._NIL;
		var wKeyCode = arguments != null && arguments.Length >= 2 ? arguments[1] : __Usual._NIL;
		// 114 is the Win32 virtual-key code for F3, which moves focus to the quick search edit.
		if(wKeyCode == 114)
			this.oQuickSearchSLE.SetFocus();
		return __Usual._NIL;
	}

	public virtual void OpenTdbMaintenanceWindow(params __Usual[] arguments)
	{
		new TdbMaintenanceViewStarter().Start(this.oProject);
	}

	/// <summary>
	/// The manager's cached data is cleared only when the base class agrees to close the window.
	/// </summary>
	public override __Usual QueryClose(params __Usual[] arguments)
	{
		var oEvent = arguments != null && arguments.Length >= 1 ? arguments[0] : __Usual._NIL;
		var lSuccess = (bool)base.QueryClose(oEvent);
		if (lSuccess)
		{
			((Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager).Clear();
		}
		return lSuccess;
	}
	

	
	/// <summary>
	/// Only systems are removed from the navigation tree. When the list has become empty, the tab
	/// window is loaded with NIL.
	/// </summary>
	public virtual void RemoveLevelItem(Torvoza.Galtenix.Classes.DBItem oItem)
	{
		if (Functions.IsInstanceOfUsual(oItem, f._tdbsystem))
			this.oNavWindow.DeleteLevelItem((Torvoza.Galtenix.Classes.TdbLevelItem)oItem); // Remove from treeLB
		if (this.oListWindow.ListView.ItemCount == 0)
		{
			this.oTabWindow.Load(__Usual._NIL, true);
		}
    }

	public virtual bool Save(params __Usual[] arguments)
	{
		// Returns false when there is no tab window. Otherwise returns the result of its SaveAll.
		return !Functions.Empty(this.oTabWindow) && this.oTabWindow.SaveAll();
	}
	/// <summary>
	/// Works only in system tree mode. The search text is passed as both of the manager's first two
	/// search arguments. A search level is added to the tree, and focus goes to the list when
	/// something is found, or back to the quick search edit when nothing is.
	/// </summary>
	public virtual void Search(string cSearch)
	{
		if(!this.lSystemTreeSelected)
			return;
		this.oNavWindow.AddSearchLevelToSysTree(cSearch);
		var aSearchResult = ((Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager).SearchComponentsAndSystems(cSearch, cSearch, "", "", 0u, false, true);
		this.oCompSysListWindow.ListFilledFromSearch = true;
		this.oListWindow.Items = aSearchResult;
		if (Functions.ALen(aSearchResult) > 0)
			this.oListWindow.SetFocus();
		else
			this.oQuickSearchSLE.SetFocus();
	}

	public virtual void SearchAdvanced(params __Usual[] arguments)
	{
		this._SearchAdvanced(null);
	}
	/// <summary>
	/// Works only in system tree mode. With no result passed, the advanced search dialog supplies
	/// one, but only when it returns 1. Saved searches from MenuCommand pass their result directly
	/// and skip the dialog.
	/// </summary>
	public virtual void _SearchAdvanced(Torvoza.Galtenix.Classes.SearchViewWindowResult oRes)
	{
		if(!this.lSystemTreeSelected)
			return;
		if (Functions.Empty(oRes))
		{
			var searchDialog = new TdbSearchAdvancedViewWindow(this, this.oProject); 
			searchDialog.Show(DialogShowState);
			if(searchDialog.Result == 1)
			{
				oRes = searchDialog.SearchBuilderResult;
			}
		}
		if (!Functions.Empty(oRes))
		{
			this.oNavWindow.AddSearchLevelToSysTree(oRes.Name);
			var aSearchResult = ((Torvoza.Galtenix.Classes.TdbManager)this.oProject.TdbManager).SearchAdvanced(oRes);
			this.oCompSysListWindow.ListFilledFromSearch = true;
			this.oListWindow.Items = aSearchResult;
			this.oListWindow.SetFocus();
		}
	}
	public virtual bool SelectLevelItem(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		return this.oNavWindow.SelectLevelItem(oLevelItem);
	}
	public virtual bool SelectStandardComponent(Torvoza.Galtenix.Classes.TdbStandardComponent oStdComp)
	{
		// When the navigation window selects the standard component, the list shows only that one
		// component and takes focus.
		if (this.oNavWindow.SelectStandardComponent(oStdComp))
		{
			this.oStandardComponentList.Items = new __Array(oStdComp);
			this.oStandardComponentList.SetFocus();
			return true;
		}
		else
            return false;
    }

    /// <summary>
    /// Accepts drags only from a TdbListWindow or the system tree window. It records the source
    /// window and objects and sets lDragFirst so the next MouseDrag enters the drag image. It
    /// returns this window to accept the drag and NIL to refuse it.
    /// </summary>
    public virtual __Usual StartDrag(params __Usual[] arguments)
    {
        var oWin = arguments != null && arguments.Length >= 1 ? arguments[0] : __Usual._NIL;
        var oDragObjects = arguments != null && arguments.Length >= 2 ? arguments[1] : __Usual._NIL;
        if (
            Functions.IsInstanceOf(__Usual.ToObject(oWin), f._tdblistwindow)||
            Functions.IsInstanceOf(__Usual.ToObject(oWin), f._tdbsystemtreewindow)
            )
        {
            this.lDragFirst = true;
            this.oDragWindow = ((Window)__Usual.ToObject(oWin));
            this.aDragObjects = ((__Array)oDragObjects);


            return this;
        }
        return __Usual._NIL;
    }
	
}
