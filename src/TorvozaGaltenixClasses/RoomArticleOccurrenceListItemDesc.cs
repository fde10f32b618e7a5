/*
 * Filters room article occurrence rows by the kind of record they wrap. Filter type 1 keeps
 * h_Article instances, type 2 keeps h_OfferedArticle instances, and any other type keeps every
 * row.
 */
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public class RoomArticleOccurrenceListItemDesc : DBRecordListItemDesc
    {
        public override bool IncludeItem(int nType)
        {
            if (nType == 1)
            {
                if (Functions.IsInstanceOfUsual(oItem, "h_Article"))
                {
                    return true;
                }
                return false;
            }
            if (nType == 2)
            {
                if (Functions.IsInstanceOfUsual(oItem, "h_OfferedArticle"))
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
