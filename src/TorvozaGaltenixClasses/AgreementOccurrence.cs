/*
 * Represents one agreement occurrence: an offered article placed in a room under an agreement,
 * with an ordinary and an option quantity. The quantity option and room setters raise lHasChanged
 * only when the value differs. Save chooses one action from the flags in a fixed priority. A new
 * item gets an ID from the occurrence sequence and is inserted, a deleted one is removed, a
 * changed one is updated, and an unchanged one succeeds without touching the database.
 */
#pragma warning disable 9025

using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = global::XSharp.__Usual;

	/// <inheritdoc />
    public class AgreementOccurrence : PurchaseOccurrence
    {

        #region Variables
        /// <summary>Id of the Agreement.</summary>
        protected int nAgreementId;

        /// <summary>
        /// The option quantity, written to quantity_option by both INSERT and UPDATE in Save.
        /// </summary>
        protected int nQuantityOption;

        /// <summary>Id of the Room.</summary>
        protected @__Usual nRoomId;
        #endregion


        #region Properties
        /// <summary> <seealso cref="Classes.Agreement" />, to which the occurrence belongs.</summary>
        public virtual int AgreementId
        {
            // This property is write-only. It sets the field without marking the occurrence
            // changed, and the UPDATE in Save never writes agreement_id.
            set
            {
                int nAgreementId;


                nAgreementId = value;
                this.nAgreementId = nAgreementId;
            }
        }

        /// <summary><see cref="Classes.OfferedArticle" />, that occurrence belongs to.</summary>
        public virtual OfferedArticle OfferedArticle
        {
            // Stores the offered article as oItem without setting lHasChanged. Save casts oItem
            // back to OfferedArticle and uses its ID for offered_article_id.
            set
            {
                Classes.OfferedArticle oOfferedArticle;


                oOfferedArticle = value;
                this.oItem = oOfferedArticle;
            }
        }

        /// <summary>Option quantity parameter.</summary>
        public virtual int QuantityOption
        {
            get
            {
                return this.nQuantityOption;
            }

            set
            {
                int nQuantityOption;


                nQuantityOption = value;
                // Assigning the current value leaves lHasChanged untouched, so only a real change
                // leads to an UPDATE.
                if (nQuantityOption != this.nQuantityOption)
                {
                    this.lHasChanged = true;
                    this.nQuantityOption = nQuantityOption;
                }
            }
        }

        /// <summary>Roomid where occurence belongs to.</summary>
        public virtual int RoomId
        {
            set
            {
                int nRoomId;


                nRoomId = value;
                // The stored room id is a usual, so it is compared with the int value by inexact
                // inequality.
                if (__Usual.__InexactNotEquals(nRoomId , this.nRoomId))
                {
                    this.lHasChanged = true;
                    this.nRoomId = nRoomId;
                }
            }
        }
        #endregion


        #region Methods
        public AgreementOccurrence(__Usual oItem , __Usual oOccursIn , __Usual oProject , __Usual oQuery , Domain.EquipmentListType oListType) : base((DBItem) __Usual.ToObject(oItem) , (DBItem) __Usual.ToObject(oOccursIn) , (Project) __Usual.ToObject(oProject) , (global::SQLQuery) __Usual.ToObject(oQuery) , oListType)
        {
            // The room id is read late-bound from oOccursIn's ID.
            this.nRoomId = XSharp.RT.Functions.IVarGet(__Usual.ToObject(oOccursIn), "ID");
            // Without a query the agreement id stays 0 until AgreementId is set.
            if (!Functions.Empty(oQuery))
            {
                nAgreementId = (int) ((global::SQLQuery) __Usual.ToObject(oQuery)).FieldGetByName("agreement_id");
            }
            return;
        }

        /// <inheritdoc />
		public override bool Load(global::SQLQuery oQuery)
        {
            // Returns false for any query and reads no fields from it.
            return false;
        }

        /// <inheritdoc />
		public override bool Save()
        {
            global::SQLQuery oQuery;

            // lNew is tested first, so an item that is both new and flagged deleted is inserted,
            // not deleted.
            if (this.lNew)
            {
                // nextval on the purchase_occurrence sequence supplies the occurrence_id for the
                // new row.
                oQuery = new global::SQLQuery("SELECT nextval(?)" , new XSharp.__Array(new __Usual[]{(__Usual) "purchase_occurrence_occurrence_id_seq"}));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                // The new ID is kept even if the INSERT below fails.
                this.nID = oQuery.FieldGet(1);
                oQuery.Close();

				var oOA = (Classes.OfferedArticle) this.oItem;
				// An unsaved offered article is saved first so that oOA.ID can fill
				// offered_article_id.
				if (oOA.IsNew)
				{
				    oOA.Save();
				}

                // The second array holds one flag per parameter, and only the last one, for owner,
                // is true.
                oQuery = new global::SQLQuery("INSERT INTO agreement_occurrence(occurrence_id, agreement_id, tender_id, quantity, quantity_option, room_id, offered_article_id, owner) VALUES (?,?,?,?,?,?,?,?)" , 
				new XSharp.__Array(new __Usual[]{(__Usual) this.nID 
					, (__Usual) this.nAgreementId 
					, oOA.TenderId 
					, (__Usual) this.nQuantity 
					, (__Usual) this.nQuantityOption 
					, this.nRoomId 
					, oOA.ID 
					, (__Usual) this.cOwner}) , 
				new XSharp.__Array(new __Usual[]{(__Usual) false 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) true}));
                // The flags are cleared only after a successful INSERT, so a failed insert is
                // retried as new.
                if (oQuery.Success)
                {
                    this.lNew = false;
                    this.lHasChanged = false;
                }
            }
            else if (this.lDeleted) // lDeleted
            {
                // A delete leaves lDeleted and the other flags as they are.
                oQuery = new global::SQLQuery("DELETE FROM agreement_occurrence WHERE occurrence_id=?" , 
				new XSharp.__Array(new __Usual[]{(__Usual) this.nID}));
            }
            else if (this.lHasChanged) // not lNew && !lDeleted && lHasChanged
            {
                // offered_article_id is taken from the current oItem, so it is rewritten along
                // with any other change.
                oQuery = new global::SQLQuery("UPDATE agreement_occurrence SET room_id=?, quantity=?, quantity_option=?, owner=?, offered_article_id=? WHERE occurrence_id=?" , new XSharp.__Array(new __Usual[]{this.nRoomId , (__Usual) this.nQuantity , (__Usual) this.nQuantityOption , (__Usual) this.cOwner , (__Usual) this.oItem.ID , (__Usual) this.nID}) , 
				new XSharp.__Array(new __Usual[]{(__Usual) true 
					, (__Usual) false 
					, (__Usual) false 
					, (__Usual) true 
					, (__Usual) false 
					, (__Usual) false}));
                // lHasChanged is cleared only after a successful UPDATE.
                if (oQuery.Success)
                {
                    this.lHasChanged = false;
                }
            }
            else
            {
                // not lNew && !lDeleted && !lHasChanged
                return true;
            }

            // Success is captured before the query is closed, and it is the result for all three
            // database branches.
            var lSuccess = oQuery.Success;
            oQuery.Close();
            return lSuccess;
        }
        #endregion
    }
}

#pragma warning restore 1591
