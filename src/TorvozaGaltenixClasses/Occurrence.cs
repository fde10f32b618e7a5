/*
 * Root of the occurrence hierarchy. It pairs a referenced item with the object the item occurs in
 * and an optional equipment list type, on top of DBItem's id, project and new, changed and deleted
 * flags. Every occurrence starts with id 0 and all three flags cleared. Status turns those flags
 * into a localized word, checked in the order new, changed, deleted, and the status and sub-status
 * numbers are exposed as indexes for icons. Save returns false at this level.
 */
using XSharp;
namespace Torvoza.Galtenix.Classes
{
    using sl = Languages.Language;

    /// <summary>
    /// base class for any kind of occurrence, these can be articles, rooms,dwellings in any kind of combination.
    /// Occurrences refer to one DBItem (e.g. Article, Room) and often to another DBItem e.g. Room (occurrence in Room)
    /// or Room / Sheet (occurrence in Room on Sheet)
    /// </summary>
    public abstract class Occurrence : DBItem
    {
        #region data

        protected DBItem oItem; // referenced object e.g. article
        protected DBItem oOccursIn; // parent object e.g. room
        protected Domain.EquipmentListType oListType;
        protected int nEquipmentListCategoryId;
        protected int nSubCategoryId;
        protected int nStatus;
        protected int nSubStatus;

        #endregion

        #region access and assign

        public virtual bool DELETED
        {
             set
            {
                // Only an editable occurrence can be marked or unmarked as deleted. On a read-only
                // one the assignment is ignored.
                if ((value != lDeleted) && Editable)
                {
                    lDeleted = value;
                }
            }
        }

        public virtual Domain.EquipmentListType ListType
        {
            get
            {
                return oListType;
            }
        }

        public virtual string EquipmentListName
        {
            get
            {
                if (oListType != null)
                {
                    return oListType.Name;
                }
                return "";
            }
        }

        public virtual int EquipmentListCategoryId
        {
            set
            {
                if (nEquipmentListCategoryId != value)
                {
                    nEquipmentListCategoryId = value;
                    // The change is recorded through the HasChanged property, not the field.
                    HasChanged = true;
                };
            }
        }
        #endregion

        public virtual int SubCategoryId
        {
            get { return this.nSubCategoryId; }
            // A plain field with no change tracking, unlike EquipmentListCategoryId.
            set { this.nSubCategoryId = value; }
        }

        #region overriden properties

        public override int ID
        {
            get { return base.ID; }
            // The setter writes nID directly, and the getter reads it back through the base
            // property.
            set { nID = value; }
        }

        public virtual DBItem Item
        {
            get
            {
                return oItem;
            }
        }
        
        public virtual DBItem OccursIn
        {
            get
            {
                return oOccursIn;
            }
        }

        public virtual int OverlayIconIndex
        {
            get
            {
                return nSubStatus;

            }
        }

        public virtual string Status
        {
            get
            {
                // Only one word is returned: a new occurrence that also has changes reads as new,
                // and a changed one that is also deleted reads as changed.
                if (IsNew)
                {
                    return sl.GetLang("LANG_NEW");
                }
                if (HasChanged)
                {
                    return sl.GetLang("LANG_CHANGED");
                }
                if (IsDeleted)
                {
                    return sl.GetLang("LANG_DELETED");
                }
                return "";
            }
            // The setter ignores its value. AbstractRoomArticleOccurrence overrides it to store
            // its own text.
            set
            {
            }
        }
        public virtual int StatusIconIndex
        {
            get
            {
                // StatusIconIndex and StatusIndex both read nStatus, while OverlayIconIndex reads
                // nSubStatus.
                return nStatus;
            }
        }

        public virtual int StatusIndex
        {
            get { return this.nStatus; }
            set { this.nStatus = value; }
        }

        public virtual int SubStatusIndex
        {
            set { this.nSubStatus = value; }
        }

        #endregion

        #region constructors and deconstructors

        /// <summary>
        /// The DBItem base is created with id 0, and the flags are cleared whatever the base
        /// constructor set them to.
        /// </summary>
        public Occurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject) : base (0, oProject) 
        {
            this.oItem = oItem;
            this.oOccursIn = oOccursIn;
            this.oListType = oListType;
            lNew = false;
            lDeleted = false;
            lHasChanged = false;
        }

        #endregion

        #region implemented abstract members of DBItem

        public override bool Save()
        {
            return false;
        }

        #endregion

    }// Occurrence
}
