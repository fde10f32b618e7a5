/*
 * Base class for an article placed in a room or a tender. It adds a quantity, two tender flags, a
 * status colour and a store of dynamic field values for each occurrence. The Article and Quantity
 * setters set lHasChanged only when the value differs, while the tender flags are plain fields.
 * Dynamic values live in a dictionary keyed by field cache entries, which is created on first use;
 * reading a missing entry returns NIL.
 */
using System.Collections.Generic;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// covers behavior of an Article that occurs in a room or tender
    /// </summary>
    public abstract class ArticleOccurrence : Occurrence
    {
        #region data

        protected int nQuantity;
        protected bool lToTender;
        protected bool lTenderLocked;
        private Dictionary<Domain.DynGui.FieldCache, __Usual> oDynData;

        #endregion

        #region overridden properties

        /// <summary>
        /// Grey is checked first, so a non-editable occurrence without changes is grey even when it
        /// is new or deleted. Otherwise new, deleted or changed gives red, and anything else gives
        /// black.
        /// </summary>
        public virtual OccurrenceStatusColor StatusColor
        {
            get
            {
                if (!Editable && !HasChanged)
                {
                    return OccurrenceStatusColor.Grey;
                }
                if (IsNew || IsDeleted || HasChanged)
                {
                    return OccurrenceStatusColor.Red;
                }
                return OccurrenceStatusColor.Black;
            }
        }

        #endregion

        #region access and assign

        public virtual Article Article
        {
            get
            {
                if (!(oItem is Article))
                {
                    return null;
                }
                return (Article)oItem;
            }
            set
            {
                // The comparison is by ID, so assigning another object with the same ID keeps the
                // current item. Both the current item and the new value are dereferenced here.
                if (oItem.ID != value.ID)
                {
                    lHasChanged = true;
                    oItem = value;
                    return;
                }
            }
        }

        public virtual int Quantity
        {
            get { return nQuantity; }
            set
            {
                if (value != nQuantity)
                {
                    nQuantity = value;
                    lHasChanged = true;
                    return;
                }
            }
        }

        public virtual bool ToTender
        {
            get { return this.lToTender; }
            set { this.lToTender = value; }
        }

        public virtual bool TenderLocked
        {
            get { return this.lTenderLocked; }
            set { this.lTenderLocked = value; }
        }

        #endregion

        #region other methods

        public virtual void AddDynData(Domain.DynGui.FieldCache oField, __Usual oValue)
        {

            // A new dictionary is created when there is none, and also when the existing one is
            // empty.
            if (oDynData == null || oDynData.Count == 0)
            {
                oDynData = new Dictionary<Domain.DynGui.FieldCache, __Usual>();
            }
            // Adding the same field again overwrites its earlier value instead of throwing.
            if (oDynData.ContainsKey(oField))
            {
                oDynData[oField] = oValue;
            }
            else
            {
                oDynData.Add(oField, oValue);
            }
        }


        public virtual __Usual GetDynData(Domain.DynGui.FieldCache oField)
        {
            if (oDynData != null)
            {
                if (oDynData.ContainsKey(oField))
                {
                    return oDynData[oField];
                }
            }

            // NIL is returned both when nothing was stored and when this field was never added.
            return __Usual._NIL;

        }
        #endregion

        #region constructors and deconstructors

        public ArticleOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject) : base(oItem, oOccursIn, oListType, oProject) 
        {
        }

        #endregion
    } // ArticleOccurrence
}
