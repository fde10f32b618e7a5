/*
 * Filters article rows in a list by whether they carry an offered article. Filter type 1 keeps
 * articles without one, type 2 keeps those with one, and any other type keeps every article. A
 * wrapped record that is not an h_Article instance is always dropped.
 */
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
public class ArticleListItemDesc : DBRecordListItemDesc
    {
        
        public override bool IncludeItem(int nType)
        {
            if (Functions.IsInstanceOfUsual(oItem, "h_Article"))
            {
                Article article = (Article) oItem;
                switch (nType)
                {
                    case 1:
                        if (!(Functions.Empty(article.OfferedArticle)))
                        {
                            return false;
                        }
                        break;

                    case 2:
                        if (Functions.Empty(article.OfferedArticle))
                        {
                            return false;
                        }
                        break;
                }
                return true;
            }
            return false;
        }
    }
}
