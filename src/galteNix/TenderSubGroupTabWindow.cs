using VO;
using VOGUIClasses;
using Domain;
using Library_XSharp;

public class TenderSubGroupTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// Detail window that goes with this tab.
    /// </summary>
    protected TenderGroupDetailWindow oDetailWin;

    /// <summary>
    /// TenderSubGroupTabWindow(oOwner, oProject): the group's detail page (_DETAIL), its articles with the rooms they occur in (TENDERGROUPAOWIN), its statistics per priority and owner and the dynamic tabs placed on
    /// tender groups.
    /// </summary>
    public TenderSubGroupTabWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new Torvoza.Galtenix.Classes.TenderGroupFieldDataManager(oProject);
        oDetailWin = new TenderGroupDetailWindow(this, oProject);
        this.oTabControl.AppendTab(new XSharp.__Symbol("_DETAIL"), Languages.Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
        this.oTabControl.AppendTab(f._tendergroupaowin, Languages.Language.GetLang("LANG_ARTICLES"), new TenderGroupOccurrenceSplitWindow(this.oTabControl, oProject, oOwner as Window), 0);
        this.oTabControl.AppendTab(new XSharp.__Symbol("TENDERGROUPSTATISTICSWINDOW"), Languages.Language.GetLang("LANG_STATISTICS"), new TenderGroupStatisticsWindow(this.oTabControl, oProject), 0);
        this.AppendDynamicTabs("tendergroup", 4, (int)PermissionLevel.Write);
    }
}
