/*
 * Tab window for a system, backed by a system field data manager. It holds a detail page, a
 * relations page, and then the dynamic tabs whose placement is system.
 */
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using VO;

public class TdbSystemTabWindow : TdbTabWindow{
    protected TdbSystemDetailWindow oDetailWin;
    /// <summary>The system's detail page (_DETAIL), its relations to other systems and the dynamic tabs placed on systems.</summary>
    public TdbSystemTabWindow(TdbViewWindow oOwner, Project oProject) : base(oOwner, oProject) {
        this.oFieldDataManager = new TdbSystemFieldDataManager(oProject);
        oDetailWin = new TdbSystemDetailWindow(this, oProject);
        this.oTabControl.AppendTab(new __Symbol("_DETAIL"), Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
        this.oTabControl.AppendTab(f._tdbsystemrelationlistwindow, Language.GetLang("LANG_RELATIONS"), new TdbSystemRelationListWindow(this, oProject, oOwner), 0);
        // Dynamic tabs follow the fixed pages unless their flag sets a position.
        this.AppendDynamicTabs("system", 2);
    }
    public override void LoadHeading(DBItem oItem) {
        TdbSystem oSys;
        if (!Functions.Empty(oItem)) {
            oSys = (TdbSystem)oItem;
            // A system numbered 360 and named Ventilation gives the system language text followed
            // by ": 360 - Ventilation".
            oHeading.TextValue = Language.GetLang("LANG_SYSTEM")+": "+oSys.Number+" - "+oSys.Name;
        } else {
            oHeading.TextValue = "";
        }
    }
}
