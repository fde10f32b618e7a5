/*
 * Shows a tree of tender groups for one user and checks every group whose Include flag is set as
 * its node is added. Save replaces that user's rows in tendergroup_user_map with one row per
 * checked item.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderGroupAdminTreeWindow class.
/// </summary>
public class TenderGroupAdminTreeWindow : PurchaseTreeWindow
{
    /// <summary>
    /// Its UserName keys the rows in tendergroup_user_map that Save deletes and inserts.
    /// </summary>
    protected Domain.User oUser;

    /// <summary>
    /// After the base adds the node, a node whose value is a TenderGroupWithInclude with Include
    /// set is checked, found by its NameSym.
    /// </summary>
    public override void PostAdd(VO.TreeViewItem oTVI)
    {
        //
        base.PostAdd(oTVI);
        //
        if (!RT.Empty(oTVI))
        {
            if (__Usual.ToObject(oTVI.Value) is TenderGroupWithInclude)
            {
                TenderGroupWithInclude oTenderGroup;
                __Symbol sName;
                oTenderGroup = (TenderGroupWithInclude)__Usual.ToObject(oTVI.Value);
                sName = oTVI.NameSym;
                if (oTenderGroup.Include)
                {
                    Library_XSharp.Functions.TreeView_SetItemChecked(this.oTreeView, sName);
                }
            }
        }
    }

    /// <summary>
    /// First the user's existing rows are counted and deleted if there are any. Then one batch of
    /// INSERT statements, each with two parameters, is sent in a single query. For example, three
    /// checked groups give three INSERTs and six parameters: ID, username, ID, username, ID,
    /// username. With nothing checked, no insert runs and the user ends with no rows. Any failed
    /// query returns false at once.
    /// </summary>
    public virtual bool Save(params __Usual[] a)
    {
        __Array aChecked;
        __Array aParam;
        uint x, nCount;
        SQLQuery oQ;
        string cSQL;
        TenderGroup oTenderGroup;
        //
        oQ = new SQLQuery("SELECT count(*) FROM tendergroup_user_map WHERE username = ?", new __Array(new __Usual[] { this.oUser.UserName }), false);
        if (!oQ.Success)
        {
            oQ.Close();
            return false;
        }
        //
        if (Library_XSharp.Functions.FromDBToInt(oQ.FieldGet(1)) > 0)
        {
            oQ.Close();
            oQ = new SQLQuery("DELETE FROM tendergroup_user_map WHERE username = ?", new __Array(new __Usual[] { this.oUser.UserName }), false);
            if (!oQ.Success)
            {
                oQ.Close();
                return false;
            }
        }
        oQ.Close();
        //
        aChecked = this.GetLevelItemsChecked();
        nCount = RT.ALen(aChecked);
        cSQL = "";
        aParam = new __Array(new __Usual[0]);
        //
        for (x = 1; x <= nCount; x++)
        {
            // Each checked item is cast to TenderGroup for its ID.
            oTenderGroup = (TenderGroup)__Usual.ToObject(aChecked[(int)x - 1]);
            cSQL += "INSERT INTO tendergroup_user_map(level_id, username) VALUES (?,?); ";
            RT.AAdd(aParam, oTenderGroup.ID);
            RT.AAdd(aParam, this.oUser.UserName);
        }
        if (!RT.Empty(cSQL))
        {
            oQ = new SQLQuery(cSQL, aParam, false);
            if (!oQ.Success)
            {
                oQ.Close();
                return false;
            }
            oQ.Close();
        }
        //
        return true;
    }
}
