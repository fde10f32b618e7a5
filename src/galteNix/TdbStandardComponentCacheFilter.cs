/*
 * Includes every cache and accepts only the first item given to SetItem. SetItem returns true for
 * that first item. Later calls leave oItem unchanged and return false.
 */
using Domain.DynGui;
using Torvoza.Galtenix.Classes;

using Library;
using VO;

using static XSharp.RT.Functions;

public class TdbStandardComponentCacheFilter : TdbTypeFilter
{
    public TdbStandardComponentCacheFilter(Project oProject) : base(oProject)
    {
    }

    public override bool Include(DynDataCache oWC)
    {
        return true;
    }

    public override bool SetItem(DBItem oItem)
    {
        if (Empty(this.oItem))
        {
            this.oItem = oItem;
            return true;
        }
        return false;
    }
}
