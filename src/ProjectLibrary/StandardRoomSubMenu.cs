/*
 * Builds a room context menu: fixed items, then one item per equipment list type of the project,
 * then a closing block that differs at zone level. The IDs returned for the list-type items are
 * kept in aMenus, so EnableListTypeItems and DisableListTypeItems switch only those items.
 */
using System.Collections.Generic;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Domain;
using XSharp;
using static XSharp.RT.Functions;

public class StandardRoomSubMenu : _Menu
{
    protected List<int> aMenus;

    public StandardRoomSubMenu(__Usual oProject, __Usual nGroup, bool lIsOnZoneLevel = false) : base(oProject, nGroup)
    {
        aMenus = new List<int>();
        AppendItem(1027);
        AppendItem(1095);
        int i;
        // Shortcut numbering starts at 1 and grows by one per type, so the third list type is
        // labelled "CTRL + 3".
        i = 1;
        foreach (EquipmentListType oEquipmentListType in this.oProject.RoomPreferencesManager.EquipmentListTypes)
        {
            /* Use quick keys  Ctrl+0-9 */
            aMenus.Add(AppendItemFor(new __Symbol("OpenRoomArticleQuantityWindow"), oEquipmentListType.Name + "\tCTRL + " + AsString(i), oEquipmentListType, true, 3));
            i++;
        }
        AppendItem(1166);
        // At zone level a single item replaces the longer block below.
        if (!lIsOnZoneLevel)
        {
            AppendItem(-1, 1);
            AppendItem(1065);
            AppendItem(1043);
            AppendItem(1377);
            AppendItem(-1, 3);
            AppendItem(1090);
            AppendItem(-1, 3);
            AppendItem(1055);
            AppendItem(1310);
            AppendItem(1345);
        }
        else
        {
            AppendItem(1386);
        }
    }

    public virtual void EnableListTypeItems(params __Usual[] a)
    {
        foreach (int n in aMenus)
        {
            EnableItem(n);
        }
    }

    public virtual void DisableListTypeItems(params __Usual[] a)
    {
        foreach (int n in aMenus)
        {
            DisableItem(n);
        }
    }
}
