/*
 * Tab window for editing several selected systems and components together on one detail page.
 * LoadMultiple counts the editable elements and writes those counts into the heading. It makes the
 * window read-only when nothing can be edited, and it hands the whole array to the detail dialog.
 */
using galteNix;
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using VO;

public class TdbMultipleElementsTabWindow : TdbTabWindow{
    protected TdbEditMultipleElementsDetailDialog oDetailWin;
    protected bool lFirstShow;
    /// <summary>The bulk edit page (_DETAIL) for the systems and components selected together.</summary>
    public TdbMultipleElementsTabWindow(TdbViewWindow oOwner, Project oProject) : base(oOwner, oProject) {
        oDetailWin = new TdbEditMultipleElementsDetailDialog(this, oProject, oOwner);
        this.oTabControl.AppendTab(new __Symbol("_DETAIL"), Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
    }
    /// <summary>
    /// Left empty so that Load does not overwrite the heading written by LoadMultiple.
    /// </summary>
    public override void LoadHeading(DBItem oItem) {
    }
    public virtual void LoadMultiple(__Array aElems) {
        uint i, l, iCount, iSysCount;
        object oElem;
        iCount = 0;
        iSysCount = 0;
        l = Functions.ALen(aElems);
        // Elements of other types, and elements that are not editable, are not counted.
        for (i = 1; i <= l; i++) {
            oElem = __Usual.ToObject(aElems[(int)i - 1]);
            if (oElem is TdbComponent) {
                if (((TdbComponent)oElem).Editable) {
                    iCount++;
                }
            } else if (oElem is TdbSystem) {
                if (((TdbSystem)oElem).Editable) {
                    iSysCount++;
                }
            }
        }
        // With 3 editable components and 1 editable system, the heading ends in "(3 <components
        // text> 1 <systems text>)".
        oHeading.TextValue = Language.GetLang("LANG_EDITING_OF_MULTIPLE_ITEMS")+" ("+Functions.AsString(iCount)+" "+Language.GetLang("LANG_COMPONENTS")+" "+Functions.AsString(iSysCount)+" "+Language.GetLang("LANG_SYSTEMS")+")";
        if (iCount > 0 || iSysCount > 0) {
            SetReadOnly(false);
            oFixedIcon.Hide();
        } else {
            SetReadOnly(true);
            oFixedIcon.Show();
        }
        // Every element is passed on, whether it was counted or not.
        oDetailWin.LoadMultiple(aElems);
    }
}
