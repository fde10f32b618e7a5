/*
 * Shows a system in a data window. Load accepts only TdbSystem, logs other non-empty items, and
 * captions the window "Number - Name" after a successful base load.
 */
using Torvoza.Galtenix.Classes;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;
using static f;


public class TdbSystemDataWindow : TdbDataWindow
{
    public override bool Load(DBItem oItem, bool lSavingFirst)
    {
        TdbSystem oItemCasted;
        if (!IsInstanceOfUsual(oItem, _tdbsystem))
        {
            if (!Empty(oItem))
                Library_XSharp.Functions.DebugOutput("ERROR: not a TdbSystem!", oItem);
            return false;
        }
        if (base.Load(oItem, lSavingFirst))
        {
            oItemCasted = (TdbSystem)oItem;
            Caption = oItemCasted.Number + " - " + oItemCasted.Name;
            return true;
        }
        return false;
    }

} // TdbSystemDataWindow
