/*
 * Shows and saves a standard component in a data window. Load accepts only TdbStandardComponent
 * and uses its name as the caption. Save first saves a new item directly, then runs the base save,
 * which skips deleted items and notifies the owner.
 */
using Torvoza.Galtenix.Classes;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;
using static f;

public class TdbStandardComponentDataWindow : TdbDataWindow
{
    public override bool Load(DBItem oItem, bool lSavingFirst)
    {
        TdbStandardComponent oItemCasted;
        // Any other item returns false, and is logged when it is not empty.
        if (!IsInstanceOfUsual(oItem, _tdbstandardcomponent))
        {
            if (!Empty(oItem))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: not a TdbStandardComponent!", oItem);
            }
            return false;
        }
        if (base.Load(oItem, lSavingFirst))
        {
            oItemCasted = (TdbStandardComponent)oItem;
            Caption = oItemCasted.Name;
            return true;
        }
        return false;
    }

    public override bool Save(params UsualTypeAlias[] args)
    {
        DBItem oItem = oFieldDataManager.Item;
        if (!Empty(oItem))
        {
            // Only an item still marked new gets its own Save call before the base save.
            if (oItem.IsNew)
            {
                oItem.Save();
            }
        }
        return base.Save();
    }

} // TdbStandardComponentDataWindow
