/*
 * Extends the accumulated agreement occurrence with a choice of whether to include it. It is
 * linked both to its per-room AgreementOccurrenceForPurchase items and to a group of alternatives.
 * Setting Include pushes the value down to every room item. A room item's own Include setter calls
 * back into SetInclude: when including, it clears matching room items in the other included
 * alternatives, and when excluding, it keeps this item included while any of its room items still
 * is. Save inserts an agreement_occurrence row for each included room item, copied from its tender
 * occurrence, in one batched statement.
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
    public class AgreementOccurrenceAccumulatedToInclude : AgreementOccurrenceAccumulated
    {
        /// <summary>
        /// This overload unwraps usual arguments and delegates to the typed constructor.
        /// </summary>
        public AgreementOccurrenceAccumulatedToInclude(__Usual oItem, __Usual oOccursIn, __Usual oProject)
        	: this((DBItem)__Usual.ToObject(oItem), (DBItem)__Usual.ToObject(oOccursIn), (Project)__Usual.ToObject(oProject))
        {
        }

        /// <summary>The accumulated occurrence of an item (oItem) in a purchase item (oOccursIn).</summary>
        public AgreementOccurrenceAccumulatedToInclude(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, oProject)
        {
            // The room list starts empty, so Include, Save and SetInclude can loop over it before
            // any room occurrence is added.
            this.aRoomOccurrences = new XSharp.__Array(new __Usual[0]);
        }


        #region Variables
        /// <summary>
        /// False until set, so by default Save writes nothing.
        /// </summary>
        protected bool lInclude;

        /// <summary>
        /// The room-level occurrences added through AddRoomOccurrence, which Include, SetInclude
        /// and Save walk in order.
        /// </summary>
        protected XSharp.__Array aRoomOccurrences;

        /// <summary>Pointer to the alternative, this record is an alternative to.</summary>
        protected AgreementOccurrenceAccumulatedToInclude oAlternativeTo;

        /// <summary>Pointer to here, from the point of view of alternatives: aAlternativeChildren contains pointers to alternatives, when aAlternativeChildren != NIL, this is the alternative</summary>
        protected XSharp.__Array aAlternativeChildren;
        #endregion


        #region Properties
        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.aAlternativeChildren" />
        public virtual XSharp.__Array AlternativeChildren
        {
            get
            {
                // This stays NIL until AppendAlternative first runs, so callers test it with
                // Empty.
                return this.aAlternativeChildren;
            }
        }

        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.oAlternativeTo" />
        public virtual AgreementOccurrenceAccumulatedToInclude AlternativeTo
        {
            get
            {
                return this.oAlternativeTo;
            }

            set
            {
                AgreementOccurrenceAccumulatedToInclude oAOA;


                oAOA = value;
                this.oAlternativeTo = oAOA;
            }
        }

        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.lInclude" />
        public virtual bool Include
        {
            get
            {
                return this.lInclude;
            }

            set
            {
                bool l;
                uint i, nh;

                l = value;
                // Room items are updated through their SetInclude, not their Include property, so
                // the update does not call back into this item's SetInclude.
                this.lInclude = l; // Set this occurrence to Include
				// Sets all related AgreementOccurrenceForPurchase, this OAOTI can be part of
				for (i = 1, nh = XSharp.RT.Functions.ALen(this.aRoomOccurrences); i <= nh; ++i)
				{
				    ((Classes.AgreementOccurrenceForPurchase) __Usual.ToObject(this.aRoomOccurrences[(int) i - 1])).SetInclude(l);
				}
            }
        }

        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.aRoomOccurrences" />
        public virtual XSharp.__Array RoomOccurrences
        {
            get
            {
                return this.aRoomOccurrences;
            }
        }
        #endregion


        #region Methods
        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.aRoomOccurrences" />
        public virtual void AddRoomOccurrence(AgreementOccurrenceForPurchase oAOR)
        {
            // Appends at the end, and the order of addition is the order in which Save builds its
            // statements.
            XSharp.RT.Functions.AAdd(this.aRoomOccurrences, oAOR);
            return;
        }

        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.aAlternativeChildren" />
        public virtual void AppendAlternative(AgreementOccurrenceAccumulatedToInclude oAOA)
        {
            // The list is created on the first call, which makes this item the master of its
            // alternatives.
            if (Functions.Empty(this.aAlternativeChildren))
            {
                this.aAlternativeChildren = new XSharp.__Array(new __Usual[0]);
            }
            XSharp.RT.Functions.AAdd(this.aAlternativeChildren, oAOA);
            // The back link lets a child reach the master and, through it, its siblings in
            // SetInclude.
            oAOA.AlternativeTo = this;        
            return;
        }

        /// <inheritdoc />
		public override bool Save()
        {
			uint i, nl;
			Classes.AgreementOccurrenceForPurchase oAOT;
            global::SQLQuery oQuery;
            string cSql = "";
            XSharp.__Array aParams = new XSharp.__Array(new __Usual[0]);

            // An excluded item writes nothing, whatever its room items say.
            if (!this.lInclude)
            {
                return true;
            }
            for (i = 1, nl = XSharp.RT.Functions.ALen(this.aRoomOccurrences); i <= nl; ++i)
            {
                oAOT = (Classes.AgreementOccurrenceForPurchase) __Usual.ToObject(this.aRoomOccurrences[(int) i - 1]);
                if (oAOT.Include)
                {
                    // Each included room item adds one INSERT...SELECT that copies the tender,
                    // quantities and owner from its tender occurrence. For example, two included
                    // rooms give six parameters: agreement, article and room ID, then agreement,
                    // article and room ID again.
                    cSql += " INSERT INTO agreement_occurrence (occurrence_id, agreement_id, tender_id, quantity, quantity_option, room_id, offered_article_id, owner) " +
                                       " SELECT toc.occurrence_id,?,toc.tender_id, toc.quantity,toc.quantity_option, poc.room_id, ?, toc.owner FROM tender_occurrence toc JOIN purchase_occurrence poc USING (occurrence_id) WHERE occurrence_id=?; ";
                    XSharp.RT.Functions.AAdd(aParams, this.oOccursIn.ID);
                    XSharp.RT.Functions.AAdd(aParams, this.oItem.ID);
                    XSharp.RT.Functions.AAdd(aParams, oAOT.ID);
                }
            }               
            // With no included room item, cSql stays empty and no query is sent.
            if (Functions.Empty(cSql))
            {
                return true; // Nothing to do
            }
            // All the INSERT statements go in one query text, and its success is reported as a
            // whole.
            oQuery = new global::SQLQuery(cSql, aParams, false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            oQuery.Close();
            return true;
        }

        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.Include" />
        public virtual void SetInclude(bool l, AgreementOccurrenceForPurchase oAOFrom)
        {
            uint i, nx, j, nr;
            AgreementOccurrenceAccumulatedToInclude oAOA;
            XSharp.__Array aAlt = new XSharp.__Array(new __Usual[0]), aOcc = new XSharp.__Array(new __Usual[0]);
            AgreementOccurrenceForPurchase oCheckOAOT;

            // When this item is a child, the group is the master's children plus the master. When
            // it is the master, the group is its own children. An item outside any group gets an
            // empty list and only sets lInclude.
            if (l)
            {
                if (!Functions.Empty(this.AlternativeTo))
                { // Check all other alternatives: set Include to FALSE of AgreementOccurrenceForPurchase items with equal IDs (~replace_include)
                    oAOA = this.AlternativeTo; // The master alternative item
                    // A shallow clone is taken so that appending the master does not grow the
                    // master's own children list.
                    aAlt = XSharp.RT.Functions.ACloneShallow(oAOA.AlternativeChildren); // All alternatives
                    XSharp.RT.Functions.AAdd(aAlt, oAOA);
                } // List of alternatives is set, also check other processes of this alternative
                else if (!Functions.Empty(this.AlternativeChildren))
                {
                    aAlt = this.AlternativeChildren;
                }
                // if this occurrence is a part of other alternatives process those as well
                nx = XSharp.RT.Functions.ALen(aAlt);
                for (i = 1; i <= nx; i = i + 1)
                {
                    oAOA = (AgreementOccurrenceAccumulatedToInclude) __Usual.ToObject(aAlt[(int) i - 1]);
                    if (oAOA != this && oAOA.Include) // Exclude self and not-Include-items
                    {
                        aOcc = oAOA.RoomOccurrences;
                        nr = XSharp.RT.Functions.ALen(aOcc);
                        for (j = 1; j <= nr; j = j + 1)
                        {
                            oCheckOAOT = (Classes.AgreementOccurrenceForPurchase) __Usual.ToObject(aOcc[(int) j - 1]);
                            // Only room items with the same ID as the triggering one are switched
                            // off, so a room occurrence stays included in only one alternative.
                            // Setting their Include calls the other alternative's SetInclude with
                            // false, which may exclude that alternative too.
                            if (oCheckOAOT.Include && oCheckOAOT.ID == oAOFrom.ID)
                            {
                                oCheckOAOT.Include = false;
                            }
                        }
                    }
                }
                this.lInclude = true;
            }
            else
            {
                // Only exclude when none of the room occurrences is included
                nr = XSharp.RT.Functions.ALen(this.aRoomOccurrences);
                for (j = 1; j <= nr; j = j + 1)
                {
                    oCheckOAOT = (Classes.AgreementOccurrenceForPurchase) __Usual.ToObject(this.aRoomOccurrences[(int) j - 1]);
                    if (oCheckOAOT.Include)
                    {
                        // A single included room item is enough to keep this item included.
                        return;
                    }
                }
                this.lInclude = false;
            }
            return;
        }
        #endregion
    }
}

#pragma warning restore 1591
