/*
 * Works out a system's view type and reports changes, like the component filter but keyed on
 * ClassificationNumber. SetItem stores the new item and looks up its classification in the base
 * class's map only when it differs from the previous item's. It returns true when the view type
 * changes or the user flag is set.
 */
using Torvoza.Galtenix.Classes;
using VO;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;

using static Library_XSharp.Functions;

public class TdbSystemTypeFilter : TdbTypeFilter
{
    public TdbSystemTypeFilter(Project oProject) : base(oProject)
    {
    }

    public override bool SetItem(DBItem oItem)
    {
        TdbSystem oOldItem = default, oNewItem = default;
        uint nTypeNo;
        string cNewViewType = "";
        // Casts happen only for non-empty items, so an empty old or new item leaves the variable
        // at its default.
        if (! Empty(this.oItem))
            oOldItem = (TdbSystem)this.oItem;
        if (! Empty(oItem))
            oNewItem = (TdbSystem)oItem;
        this.oItem = oItem;
        if (Empty(oNewItem))
        {
            DebugOutput("ERROR: New item is empty!");
            cNewViewType = "";
        }
        else
        {
            if (Empty(oOldItem) || oOldItem.ClassificationNumber != oNewItem.ClassificationNumber)
            {
                // A result of 0 means not mapped and gives "". A result of n reads element n - 1.
                nTypeNo = (uint)oClassificationTypeHash.FindValue((uint)String2Symbol(oNewItem.ClassificationNumber));
                if (nTypeNo != 0)
                {
                    cNewViewType = (string)(aClassificationType[(int)nTypeNo - 1]);
                }
                else
                {
                    cNewViewType = "";
                }
            }
            else
            {
                cNewViewType = cViewType;
            }
        }
        // False means the view type and flag are unchanged. Otherwise the new type is kept and the
        // user flag cleared, so it forces only one true.
        if (cNewViewType == cViewType && !lUserViewTypeChanged)
        {
            return false;
        }
        cViewType = cNewViewType;
        lUserViewTypeChanged = false;
        return true;
    }

} // TdbSystemTypeFilter
