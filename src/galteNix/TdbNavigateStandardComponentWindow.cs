/*
 * Shows the component classifications that standard components use, with a search pane above them.
 * Choosing a classification, searching or showing all replaces the view window's standard
 * component list, but only while that window is in standard component view.
 * LoadClassificationsInUse fills the list from the database. The search pane sends its button
 * commands back here by name and exposes the query text and row limit that Search reads.
 */
using Torvoza.Galtenix.Classes;
using XSharp;

public class TdbNavigateStandardComponentWindow : DBRecordListWindow
{

    protected TdbSearchStandardComponentWindow oSearchWin;

    protected TdbViewWindow oViewWindow;

    /// <summary>
    /// TdbNavigateStandardComponentWindow(oOwner, oProject, oViewWindow): the classifications that
    /// standard components use, under the standard component search (first pane); choosing one,
    /// searching or showing all fills the view window's standard component list.
    /// </summary>
    public TdbNavigateStandardComponentWindow(object oOwner, Project oProject, TdbViewWindow oViewWindow)
        : base(oOwner, oProject)
    {
        this.oViewWindow = oViewWindow;
        // The three column arrays line up one to one: field "Name", its translated header and
        // width 30. BuildListView runs only after all three are set.
        this.ListViewColumFields = new XSharp.__Array(new XSharp.__Usual[] { "Name" });
        this.ListViewColumNames = new XSharp.__Array(new XSharp.__Usual[] { Languages.Language.GetLang("LANG_CLASSIFICATION") });
        this.ListViewColumWidth = new XSharp.__Array(new XSharp.__Usual[] { 30 });
        BuildListView();
        // The search window gets this window as its owner, so its Search and ShowAll buttons reach
        // the methods below.
        oSearchWin = new TdbSearchStandardComponentWindow(this);
        this.SetPaneClient(oSearchWin, 1);
    }


	public override XSharp.__Usual ListViewSelectionChanged(params XSharp.__Usual[] a)
	{
		XSharp.__Usual oE = (a != null && a.Length > 0) ? a[0] : XSharp.__Usual._NIL;
		// The base handler runs on every selection change, before the view mode check.
		base.ListViewSelectionChanged(oE);
		if (!oViewWindow.IsStandardComponentView)
		{
			return XSharp.__Usual._NIL;
		}
		TdbComponentClassificationFolder oFolder;
		TdbManager oTdbManager;
		DBRecord oDBRecord = GetSelectedDBRecord();
		oTdbManager = (TdbManager) oProject.TdbManager;
		// A selection that is not a classification folder leaves StdListItems as it was.
		if (oDBRecord is TdbComponentClassificationFolder)
		{
			oFolder = (TdbComponentClassificationFolder) (object) oDBRecord;
			Library_XSharp.Functions.ShowWaitCursor();
			oViewWindow.StdListItems = oTdbManager.GetStandardComponentsForComponentClassification(oFolder);
			Library_XSharp.Functions.ShowNormalCursor();
		}
		return XSharp.__Usual._NIL;
	}


	public virtual bool LoadClassificationsInUse(params XSharp.__Usual[] a)
	{
		SQLQuery oQuery;
		TdbComponentClassificationFolder oFolder;
		XSharp.__Array aFolders = new XSharp.__Array();
		// EXISTS keeps only classifications that at least one standard component uses. ORDER BY
		// 1,2 sorts by classification id, then by name.
		oQuery = new SQLQuery("SELECT cc.classification, cc.name FROM tdb_component_classification cc WHERE EXISTS (SELECT * FROM tdb_standard_component_classification sys WHERE sys.classification = cc.classification)ORDER BY 1,2 ", new XSharp.__Array(), false);
		// If the query fails, Items keeps its old contents and the method returns false.
		if (!oQuery.Success)
		{
			oQuery.Close();
			return false;
		}
		while (!oQuery.EOF)
		{
			oFolder = new TdbComponentClassificationFolder(0, oQuery.FieldGetByName("name"), oProject);
			oFolder.ClassificationId = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("classification"));
			XSharp.RT.Functions.AAdd(aFolders, oFolder);
			oQuery.Skip(1);
		}
		oQuery.Close();
		// Items is replaced in one step, and only after every row has been read.
		Items = aFolders;
		return true;
	}


	public virtual void Search(params XSharp.__Usual[] a)
	{
		if (!oViewWindow.IsStandardComponentView)
		{
			return;
		}
		// Takes the text and row limit from the search pane as they are now.
		XSharp.__Array aPropIds = ((TdbManager) oProject.TdbManager).SearchStandardComponents(oSearchWin.SearchQuery, (uint) oSearchWin.MaxRows);
		oViewWindow.StdListItems = aPropIds;
	}


	public virtual void ShowAll(params XSharp.__Usual[] a)
	{
		TdbManager oTdbManager = (TdbManager) oProject.TdbManager;
		if (!oViewWindow.IsStandardComponentView)
		{
			return;
		}
		// Passes "*" and a row limit of 0 instead of the pane's values.
		XSharp.__Array aPropIds = oTdbManager.SearchStandardComponents("*", 0);
		oViewWindow.StdListItems = aPropIds;
	}


}
