/*
 * Adds room data to an article occurrence: priority, owner, comment, extra status text, a
 * classification number, and flags for sub-articles and for coming from a standard room. The
 * setters for comment, owner and priority set lHasChanged only when the new value differs, so
 * assigning the same value again leaves the occurrence unchanged. ArticleNumber, Name and Room are
 * read-only views built from the referenced item and the containing object that the base class
 * holds. Loading from a query is not supported at this level and returns false.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// covers common behavior of rooms and standard rooms
    /// </summary>
    public abstract class AbstractRoomArticleOccurrence : ArticleOccurrence
    {
        #region data

        /// <summary>
        /// The Priority setter trims this value before storing it, and the constructor sets it to
        /// "0".
        /// </summary>
        protected String cPriority;
        protected String cOwner;
        protected String cComment;
        protected String cStatus;
        protected String cClassificationNumber;
        protected bool lFromStandardRoom;
        protected bool lSubArticle;

        #endregion

        #region access and assign

        public bool SubArticle
        {
            get { return this.lSubArticle; }
            set { this.lSubArticle = value; }
        }

        #endregion

        #region overridden properties

        public virtual string ArticleNumber
        {
            get
            {

                if (!(Article == null))
                {
                    if (SubArticle)
                    {
                        // Sub-articles are indented by four spaces, so article number "A12" is
                        // shown as "    A12".
                        return "".PadLeft(4) + Article.ArticleNumber;
              
                    }
                    return Article.ArticleNumber;
                }
                return "";

            }
        }

        public virtual string Comment
        {
            get { return cComment; }
            set
            {
                if (value != cComment) 
                {
                    cComment = value;
                    lHasChanged = true;
                }
            }

         
        }

        public virtual bool FromStandardRoom
        {
            get { return this.lFromStandardRoom; }
            set { this.lFromStandardRoom = value; }
        }

        public override string Name
        {
            get
            {
                if (!(oItem == null))
                {
                    return oItem.Name;
                }
                return "";

            }
        }

        public virtual string Owner
        {
            set
            {
                if (!Library_XSharp.Functions.StrEquals(value, cOwner))
                {
                    cOwner = value;
                    lHasChanged = true;
                }
            }
            get
            {
                return cOwner;
            }
        }

        public virtual string Priority
        {
            get { return cPriority; }
            set
            {
                // Trimming happens before the comparison, so assigning " 2 " when the priority is
                // "2" does not set lHasChanged.
                value = XSharp.Core.Functions.AllTrim(value);
                if (value != cPriority) 
                {
                    cPriority = value;
                    lHasChanged = true;
                }
            }

           }

        public virtual AbstractRoom Room
        {
            get
            {
                // An explicit cast, so a containing object that is not an AbstractRoom throws
                // InvalidCastException.
                return (AbstractRoom)oOccursIn;

            }
        }

        public override string Status
        {
            get
            {
                // Combines the base status word (new, changed or deleted) with this room's own
                // status text through AppendTextWithComma. The setter only stores the room part.
                return Library_XSharp.Functions.AppendTextWithComma(base.Status, cStatus);

            }
            set
            {
                cStatus = value;
            }
        }

        #endregion

        #region access and assign

        public virtual string OrderString { get; set; }

        #endregion

        #region other methods

        /// <summary>
        /// Reads a property of the referenced article by name through runtime late binding. It
        /// returns an empty string when the item is not an Article, and also when the property does
        /// not exist, in which case it logs a debug message.
        /// </summary>
        public virtual __Usual GetArticleAttribute(__Symbol symAccess)
        {
            if (oItem is Article)
            {
                if (XSharp.RT.Functions.IsAccess(oItem, (string)symAccess))
                {
                    return XSharp.RT.Functions.IVarGet(oItem, (string)symAccess);
                }
                else
                {
                    Library_XSharp.Functions.DebugOutput("ERROR: no access in article: ", symAccess);
                }
            }
      
            return "";
        }

        #endregion

        #region constructors and deconstructors

        public AbstractRoomArticleOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject) : base(oItem, oOccursIn, oListType, oProject) 
        {
            // These null-coalescing lines run after the base constructor and give every string a
            // non-null value. The assignments after them then set the real defaults, so a new
            // occurrence starts with priority "0" and an empty owner and comment.
            cPriority = cPriority ?? "";
            cOwner = cOwner ?? "";
            cComment = cComment ?? "";
            cStatus = cStatus ?? "";
            cClassificationNumber = cClassificationNumber ?? "";
            OrderString = OrderString ?? "";
            cPriority = "0";
            cOwner = "";
            cComment = "";
            nID = 0;
            lFromStandardRoom = false;
            lSubArticle = false;
            lToTender = false;

        }

        #endregion

        #region implemented abstract members of Occurrence

        public override bool Load(SQLQuery oQuery)
        {
            return false;

        }

        #endregion

    } // AbstractRoomArticleOccurrence
}
