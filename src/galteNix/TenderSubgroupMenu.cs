using XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// TenderSubgroupMenu(oProject, nPermissionGroup): the "only subgroup" submenu of the offered
/// article list. RebuildFromArray fills it with the tender's subgroups; each item is named
/// FilterInSubGroup and carries its TenderGroup as cargo, which OfferedArticleListWindow.MenuCommand
/// sets (or clears) as the tender's subgroup filter.
/// </summary>
public class TenderSubgroupMenu : _Menu
{
    protected XSharp.__Array aIds = new XSharp.__Array();

    public TenderSubgroupMenu(__Usual oProject, int nPermissionGroup)
        : base(oProject, nPermissionGroup)
    {
    }

    public virtual void RebuildFromArray(Tender oTender)
    {
        // Items appended by earlier calls are removed using the IDs recorded in aIds.
        for (int i = 1; i <= (int)XSharp.RT.Functions.ALen(aIds); i++)
        {
            this.DeleteItem(aIds[i - 1]);
        }
        aIds = new XSharp.__Array();

        XSharp.__Array aSubgroups = oTender.GetSubgroups();
        for (int n = 1; n <= (int)XSharp.RT.Functions.ALen(aSubgroups); n++)
        {
            TenderGroup oGroup = (TenderGroup)__Usual.ToObject(aSubgroups[n - 1]);
            int nId = this._NextMenuId;
            HyperLabelWithCargo oLabel = new HyperLabelWithCargo(new __Symbol("FilterInSubGroup"), oGroup.FullNo + " - " + oGroup.Name, __Usual._NIL, oGroup.FullNo);
            oLabel.Cargo = oGroup;
            this.AppendItem(new Torvoza.Galtenix.Classes.Action(nId, 132, 0, "", 3, nPermissionGroup, oLabel));
            this.EnableItem(nId);
            XSharp.RT.Functions.AAdd(aIds, nId);
        }
    }
}
