/*
 * Adds component behaviour to the dynamic flag form used for extra tabs. Loading a non-unique
 * component turns on element marking. Saving a changed standard component first asks the user to
 * confirm that it becomes derived.
 */
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using Languages;
using VO;
using Torvoza.Galtenix.ProjectLibrary;

public class TdbExtraDynamicFlagWindow : DynamicFlagWindow{
	public TdbExtraDynamicFlagWindow(object oOwner, Project oProject, Domain.DynGui.FlagCache oFlagCache) : base(oOwner, oProject, oFlagCache)
	{
	}

	public override bool Load(FieldDataManager oFieldDataManager,bool lForceReload) {
		// Controls are drawn on the first load only.
		if(!this.lControlsDrawn) {
            this.DrawControls();
		}
        // Reset first so that marking from an earlier non-unique component does not carry over to
        // a unique component or to a non-component item.
        this.MarkElements = (__Usual)false;
        if(!Functions.Empty(oFieldDataManager) && oFieldDataManager.Item is TdbComponent && !((TdbComponent)oFieldDataManager.Item).IsUnique) {
            this.MarkElements = true;
		}
        return base.Load(oFieldDataManager,lForceReload);
	}
    public override bool Save(params __Usual[] args) {
        FieldDataManager oFDM;
        TdbComponent oItem;

        oFDM = this.oFDM;
        if (!Functions.Empty(oFDM) && oFDM.Item is TdbComponent) {
            oItem = (TdbComponent)oFDM.Item;
            // If the user declines, the item is reloaded with force, which drops the edits, and
            // true is returned without calling the base save.
            if (lHasChanged && oItem.IsStandard && !Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"), Language.GetLang("LANG_CONFIRM_MAKE_DERIVED_DESC")+"\r\n\r\n"+Language.GetLang("LANG_CONFIRM_MAKE_DERIVED"),this)) {
                this.Load(oFDM,true);
                return true;
            }
        }
        return base.Save();
    }
}
