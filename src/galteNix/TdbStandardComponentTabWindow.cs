/*
 * Tab window for a standard component, backed by a standard component field data manager. It holds
 * a detail page followed by the dynamic tabs whose placement is standard_component. LoadHeading
 * writes the component's name into the heading. NewStandardComponentAdded switches to the detail
 * page and loads a new item for editing. The two reload hooks only write a debug line.
 */
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using VO;

public class TdbStandardComponentTabWindow : TdbTabWindow{
    /// <summary>The standard component's detail page (_DETAIL) and the dynamic tabs placed on standard components.</summary>
    public TdbStandardComponentTabWindow(TdbViewWindow oOwner, Project oProject) : base(oOwner, oProject) {
        this.oFieldDataManager = new TdbStandardComponentFieldDataManager(oProject);
        this.oTabControl.AppendTab(new __Symbol("_DETAIL"), Language.GetLang("LANG_DETAILS"), new TdbStandardComponentDetailWindow(this, oProject), 0);
        // Permission 2 is the rights limit passed to AppendDynamicTabs, where a higher user rights
        // number makes the dynamic tabs read-only.
        this.AppendDynamicTabs("standard_component", 2);
    }
    public override void LoadHeading(DBItem oItem) {
        TdbStandardComponent oStdc;
        if (!Functions.Empty(oItem)) {
            // Every non-empty item passed here is expected to be a TdbStandardComponent.
            oStdc = (TdbStandardComponent)oItem;
            oHeading.TextValue = Language.GetLang("LANG_STANDARD_COMPONENT")+": "+oStdc.Name;
        } else {
            oHeading.TextValue = "";
        }
    }
    public virtual void NewStandardComponentAdded(DBItem oItem) {
        TdbStandardComponentDetailWindow oWin;
        if (this.oTabControl.SelectedTab != (__Usual)new __Symbol("_DETAIL")) {
            this.oTabControl.SelectTab(new __Symbol("_DETAIL"));
        }
        // After SelectTab, the selected page is the detail window appended in the constructor, so
        // this cast holds.
        oWin = (TdbStandardComponentDetailWindow)__Usual.ToObject(this.oTabControl.SelectedTabPage);
        // The load is forced so that the new item is shown even if the same object was loaded
        // before.
        oWin.Load(oItem,true);
        oWin.SetNameControlFocus();
    }
    public override void ReloadSpesification(params __Usual[] args) {
        Library_XSharp.Functions.DebugOutput("ReloadSpesification NA");
    }
    public virtual void UserViewTypeChanged(string cToType) {
        Library_XSharp.Functions.DebugOutput("UserViewTypeChanged NA");
    }
}
