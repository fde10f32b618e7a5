/*
 * Holds an article total for a tender group as plain in-memory numbers rather than a database row:
 * Load always reports false, and the quantities are set from outside. Name and ArticleNumber fall
 * back from the item in oItem to oOfferedArticle and then to an empty string. Save touches the
 * database only for a deleted entry tied to an Article, and then only clears that article's tender
 * link.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Article total for a tender group, built in memory rather than read row by row. It is named
    /// either by an article in oItem or by an offered article.
    /// </summary>
    public class TenderGroupOccurrenceAccumulated : Occurrence
    {
        /// <summary>
        /// Both quantity setters just store the value. They neither mark the item changed nor raise
        /// PropertyChanged, so bound views are not told of a new total.
        /// </summary>
        protected int nQuantity;
        protected int nGrossQuantity;
        protected OfferedArticle oOfferedArticle;

        public virtual Article Article
        {
            // This cast throws if oItem holds something other than an Article.
            get { return (Article)oItem; }
        }

        public virtual string ArticleNumber
        {
            get
            {
                if (!Empty(Article))
                {
                    return Article.ArticleNumber;
                }
                else if (!Empty(oOfferedArticle))
                {
                    return oOfferedArticle.ArticleNumber;
                }
                return "";
            }
        }

        public virtual int GrossQuantity
        {
            get
            {
                return nGrossQuantity;
            }
            set
            {
                int nValue = value;
                if (nValue != nGrossQuantity)
                {
                    nGrossQuantity = nValue;
                }
            }
        }

        public override string Name
        {
            get
            {
                // Name reads oItem directly and needs no cast, so unlike ArticleNumber it works
                // whatever kind of item oItem holds.
                if (!Empty(oItem))
                {
                    return oItem.Name;
                }
                else if (!Empty(oOfferedArticle))
                {
                    return oOfferedArticle.Name;
                }
                return "";
            }
        }

        public virtual OfferedArticle OfferedArticle
        {
            get
            {
                return oOfferedArticle;
            }
            set
            {
                oOfferedArticle = value;
            }
        }

        public virtual int Quantity
        {
            get
            {
                return nQuantity;
            }
            set
            {
                int nValue = value;
                if (nValue != nQuantity)
                {
                    nQuantity = nValue;
                }
            }
        }

        public TenderGroupOccurrenceAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject)
            : base(oItem, oOccursIn, null, oProject)
        {
        }

        public override bool Load(SQLQuery oQuery)
        {
            return false;
        }

        public virtual __Usual GetArticleAttribute(__Symbol symAccess)
        {
            // The attribute is read by name at runtime. Its value is returned only when oItem is
            // an article and has an access of that name. Every other case gives an empty string,
            // with a debug line only when the access is missing.
            if (IsInstanceOfUsual(oItem, "_article"))
            {
                if (IsAccess(oItem, (string)symAccess))
                {
                    return IVarGet(oItem, (string)symAccess);
                }
                else
                {
                    DebugOutput("ERROR: no access in article: ", symAccess);
                }
            }
            return "";
        }

        public override bool Save()
        {
            bool lReturn = true;
            // A live entry, or one without an Article, writes nothing and gives true. A deleted
            // one gives the update's success.
            if (lDeleted && this.Article != null)
            {
                // The article row is kept and only its tender_id is set to 0.
                SQLQuery oQuery = new SQLQuery("UPDATE article SET tender_id=? WHERE article_id=?",
                                               new __Array(new __Usual[] { 0, this.Article.ID }), true);
                lReturn = oQuery.Success;
                oQuery.Close();
            }

            return lReturn;
        }
    }
} // Torvoza.Galtenix.Classes
