/*
 * Exposes an article occurrence in a room, linked to a list of IFC elements, as flat read-only
 * values. The Article* properties read from the referenced article and fall back to an empty
 * string, 0 or false when no Article is set. The Room* properties read from the containing object
 * and return an empty string when there is none. NoDrawn is the number of linked IFC elements.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// covers behavior of an Article that occurs in a room and is linked to IfcElements
    /// </summary>
    public class IfcRoomArticleOccurrence : RoomArticleOccurrence
    {
        #region data

        protected __Array aIfcElements;

        #endregion

        #region overridden properties

        public virtual string ArticleBipText
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.BIPText;

                }
                return "";
            }
        }

        public virtual string ArticleBudgetGroup
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.BudgetGroup;

                }
                return "";
            }
        }

        public virtual string ArticleName
        {
            get
            {
                // This checks oItem rather than Article, so it returns a name for any referenced
                // item, not only an Article.
                if (!(oItem == null))
                {
                    return oItem.Name;
                }
                return "";
            }
        }

        public virtual __Float ArticlePrice
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.Price;

                }
                // With no article the price is 0, converted to __Float.
                return 0;
            }
        }

        public virtual string ArticleBimID
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.BimID;

                }

                return "";
            }
        }

        public virtual string ArticlePriceReference
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.PriceReference;

                }
                return "";
            }
        } // ArticlePriceReference

        public virtual string ArticleResponsibility
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.Responsibility;
                }
                return "";

            }
        } // ArticleResponsibility

        public virtual string ArticleToBeDrawnText
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.ToBeDrawnText;

                }
                return "";
            }
        } // ArticleToBeDrawnText

        public virtual bool ArticleToBeDrawn
        {
            get
            {
                if (!(Article == null))
                {
                    return Article.ToBeDrawn;

                }
                return false;
            }
        }

        #endregion

        #region access and assign

        public virtual __Array IfcElements
        {
            get { return this.aIfcElements; }
            set { this.aIfcElements = value; }
        }

        public virtual int NoDrawn
        {
            get
            {
                // Counts the linked elements: three linked elements give 3.
                return (int)XSharp.RT.Functions.ALen(aIfcElements);
            }
        }

        public virtual string RoomFunctionNumber
        {
            get
            {
                if (!(oOccursIn == null))
                {
                    // Room casts the containing object to AbstractRoom, so a non-null container of
                    // another type throws InvalidCastException.
                    return Room.RoomFunctionNumber;

                }
                return "";
            }
        } // RoomFunctionNumber

        public virtual string RoomName
        {
            get
            {
                if (!(oOccursIn == null))
                {
                    return Room.Name;

                }
                return "";
            }
        } // RoomName

        public virtual string RoomProjectName
        {
            get
            {
                if (!(oOccursIn == null))
                {
                    // This casts to Room rather than AbstractRoom, so here the containing object
                    // has to be a Room.
                    return ((Room)oOccursIn).ProjectName;

                }
                return "";
            }
        }

        #endregion

        #region constructors and deconstructors

        public IfcRoomArticleOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType,Project oProject) : base(oItem, oOccursIn, oListType, oProject) 
        {
        }

        #endregion

    } // IfcRoomArticleOccurrence
}
