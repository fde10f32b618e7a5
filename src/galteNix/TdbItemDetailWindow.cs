/*
 * Detail form base that refuses to save when no item is loaded or the loaded item is deleted; in
 * those cases the base save never runs and false is returned.
 */
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbItemDetailWindow : DBItemDetailWindow{
    public TdbItemDetailWindow() {
    }
    public TdbItemDetailWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal = false) : base(oOwner, oProject, lModal) {
    }
    public override bool Save(params __Usual[] args) {
        return !Functions.Empty(this.oItem) && !this.oItem.IsDeleted && base.Save();
    }
}
