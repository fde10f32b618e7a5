/*
 * Base class for the component and system data windows, built on FlatFlagWindow. An empty Load
 * clears the window and its caption. Save refuses deleted items and tells the owner about a
 * successful save. QueryClose sets a flag on the owner's owner when there are unsaved edits.
 * UserViewTypeChanged pushes a user-chosen view type into the type filter and reloads.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;
using TdbTypeFilter = VO.TdbTypeFilter;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;
using static f;

public class TdbDataWindow : FlatFlagWindow
{
    public TdbDataWindow()
    {
    }

    public TdbDataWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    public virtual DynamicCacheFilter DynamicCacheFilter => oDynamicCacheFilter;
    public override bool Load(DBItem oItem, bool lSavingFirst)
    {
        if (Empty(oItem))
        {
            ClearAll();
            Caption = "";
            // An empty item counts as a successful load.
            return true;
        }
        if (!base.Load(oItem, lSavingFirst))
        {
            return false;
        }
        return true;
    }

    public override UsualTypeAlias QueryClose(params UsualTypeAlias[] args)
    {
        var oE = (args?.Length ?? 0) >= 1 ? args[0] : UsualTypeAlias._NIL;

        //Avoid window closed without letting the user save the changes to the item
        if (lEdited)
        {
            IVarPut(UsualTypeAlias.ToObject(IVarGet(UsualTypeAlias.ToObject(Owner), "Owner")), _fakedragevent, true);
        }
        return base.QueryClose(oE);
    }

    public override bool Save(params UsualTypeAlias[] args)
    {
        // Deleted items are never saved, and false is returned.
        if (!Empty(oFieldDataManager.Item) && oFieldDataManager.Item.IsDeleted)
        {
            return false;
        }
        if (base.Save())
        {
            // The owner gets the save notification with the item only if it has a notify method.
            if (IsMethod(UsualTypeAlias.ToObject(Owner), _notify))
            {
                Send(Owner, _notify, _save, oFieldDataManager.Item);
            }
            return true;
        }
        return false;
    }

    public virtual void UserViewTypeChanged(string cToType)
    {
        // Requires the window's filter to be a TdbTypeFilter.
        TdbTypeFilter oTypeFilter = (TdbTypeFilter)oDynamicCacheFilter;
        bool lViewTypeChanged = oTypeFilter.SetViewType(cToType);
        // The filter's SetItem returns true while this flag is set, so the next Load treats the
        // new view type as changed.
        oTypeFilter.UserViewTypeChanged = lViewTypeChanged;
        Load(oFieldDataManager.Item, true);
    }
}
