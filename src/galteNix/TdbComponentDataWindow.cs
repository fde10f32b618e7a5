/*
 * Shows and saves a single component in a data window. The window uses a component field manager,
 * a component cache filter and the project's Midafen flags placed on "spec". Load accepts only
 * components and captions the window "Number - Name". When an edited component is standard, both
 * save paths ask the user to confirm turning it into a derived component first.
 */
using Torvoza.Galtenix.Classes;
using VO;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;
using static f;
using static Library_XSharp.Functions;

public class TdbComponentDataWindow : TdbDataWindow
{
    /// <summary>
    /// TdbComponentDataWindow(oOwner, oProject): the component's specification page (SPEC): the
    /// Midafen flags placed on "spec", drawn through the component's type filter.
    /// </summary>
    public TdbComponentDataWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        oFieldDataManager = new TdbComponentFieldDataManager(oProject);
        oDynamicCacheFilter = new TdbComponentCacheFilter(oProject);
        // Without a Midafen window cache on the project, aFlagCaches is not assigned here.
        if (!Empty(oProject.MidafenWindowCache))
        {
            aFlagCaches = Library_XSharp.Functions.ToVoArray(oProject.MidafenWindowCache.GetFlagsWithPlacement("spec"));
        }
        // Load redraws only when the filter's SetItem answers true (a new view type), so the page
        // draws every element its filter includes once here and each item's load fills them.
        oProperties.lDrawOnlyData = false;
        DrawControls(nLabelWidth);
    }

    /// <summary>
    /// Returns true on every path. A missing item or a non-component skips saving. A non-standard
    /// component goes through the base query. An edited standard component is saved only after a
    /// yes answer.
    /// </summary>
    public override bool _QuerySave(params UsualTypeAlias[] args)
    {
        if (Empty(oFieldDataManager) || Empty(oFieldDataManager.Item))
        {
            return true;
        }
        if (!IsInstanceOfUsual(oFieldDataManager.Item, _tdbcomponent))
        {
            DebugOutput("ERROR: Not a component!", oFieldDataManager.Item);
            return true;
        }
        if (!((TdbComponent)oFieldDataManager.Item).IsStandard)
        {
            return base._QuerySave();
        }
        if (lEdited)
        {
            if (YesNoBox(Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"), Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED_DESC") + "\r\n\r\n" + Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"), this))
            {
                // base.Save() runs TdbDataWindow's save, not this class's Save, so the
                // confirmation is not asked a second time.
                base.Save();
            }
            else
            {
                // On a no answer, the saved notification is sent without saving.
                Notify(_saved);
            }
        }
        return true;
    }

    public override bool Load(DBItem oItem, bool lSavingFirst)
    {
        TdbComponent oItemCasted;
        // Because this check comes first, an empty item returns false here and never reaches
        // TdbDataWindow's clearing branch.
        if (!IsInstanceOfUsual(oItem, _tdbcomponent))
        {
            if (!Empty(oItem))
            {
                DebugOutput("ERROR: not a component!", oItem);
            }
            return false;
        }
        if (base.Load(oItem, lSavingFirst))
        {
            oItemCasted = (TdbComponent)oItem;
            Caption = oItemCasted.Number + " - " + oItemCasted.Name;
            return true;
        }
        return false;
    }

    public override bool Save(params UsualTypeAlias[] args)
    {
        TdbComponent oLastComponent;
        // A non-component returns true without saving, and is logged when it is not empty.
        if (!IsInstanceOfUsual(oFieldDataManager.Item, _tdbcomponent))
        {
            if (!Empty(oFieldDataManager.Item))
            {
                DebugOutput("ERROR: Not a component!", oFieldDataManager.Item);
            }
            return true;
        }
        oLastComponent = (TdbComponent)oFieldDataManager.Item;
        // If the user declines to derive an edited standard component, it is reloaded with
        // lSavingFirst false so the edits are dropped, and true is returned.
        if ((lEdited && oLastComponent.IsStandard) && (!YesNoBox(Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"), Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED_DESC") + "\r\n\r\n" + Languages.Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"), this)))
        {
            Load(oLastComponent, false);
            return true;
        }
        return base.Save();
    }
} // TdbComponentDataWindow
