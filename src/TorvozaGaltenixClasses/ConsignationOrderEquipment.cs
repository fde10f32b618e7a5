/*
 * Represents one consignation_equipment row: the receipt record of an ordered occurrence,
 * optionally tied to one article individual. Load fills the fields from a query row. The Received
 * setter turns edits into a pending insert (lNew) or delete (lDeleted), and lHasChanged marks
 * pending updates. Save runs the one statement those flags call for, then saves the linked
 * ArticleIndividual if it changed. The read-only properties combine the offered article, the room
 * and the order into display text and an icon index.
 */
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class ConsignationOrderEquipment : PurchaseOccurrence
    {

        /// <summary>
        /// The occurrence this row belongs to. It is kept apart from nID, which Load replaces with
        /// the consignation_equipment id.
        /// </summary>
        protected int nOccurrenceID = 0;

        /// <summary>DBProperty</summary>
        protected int nIndividualID = 0;

        /// <summary>DBProperty</summary>
        protected string cBimID = "";

        /// <summary>DBProperty for category ConsignationManager</summary>
        protected bool lReceived = false;

        /// <summary>DBProperty</summary>
        protected string cReceivedDate = "";

        /// <summary>DBProperty</summary>
        protected string cReceivedBy = "";

        /// <summary>DBProperty</summary>
        protected string cComment = "";

        protected bool lFollowup = false;

        protected string cFollowupBy = "";

        protected __Date dFollowUpDeadline;

        /// <summary>
        /// Read from the ordered_quantity column and copied into nQuantity when a new row is
        /// inserted.
        /// </summary>
        protected int nOrderedQuantity = 0;

        /// <summary>
        /// Built in Load only when the row has an individual_id. While it is null, the
        /// individual-based properties return placeholders.
        /// </summary>
        protected ArticleIndividual oArticleIndividual = null;

        protected Order oOrder = null;

        /// <summary>
        /// Null when no order is set; Supplier relies on this and then also returns null.
        /// </summary>
        public virtual Agreement Agreement
        {
            get
            {
                if (Empty(oOrder))
                {
                    return null;
                }
                return oOrder.Agreement;
            }
        }

        /// <summary>
        /// Returns placeholder dashes when there is no individual, and a set without an individual
        /// is ignored. The setter raises lHasChanged so Save reaches the individual save, although
        /// the UPDATE itself does not write this value.
        /// </summary>
        public virtual string AlternativID
        {
            get
            {
                if (!Empty(oArticleIndividual))
                {
                    return oArticleIndividual.AlternativID;
                }

                return "---------";
            }
            set
            {
                if (!Empty(oArticleIndividual))
                {
                    oArticleIndividual.AlternativID = value;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// oItem has to be an OfferedArticle. The text uses the tender article's number and name
        /// when that number is set, otherwise the offered article's model number and name, joined
        /// by " - ".
        /// </summary>
        public virtual string ArticleText
        {
            get
            {
                OfferedArticle oIndividual;
                TenderArticle oArticle;
                string artikelText = "";

                oIndividual = (OfferedArticle)oItem;
                if (!Empty(oIndividual.TenderArticle.ArticleNumber))
                {
                    oArticle = oIndividual.TenderArticle;
                    artikelText = oArticle.ArticleNumber + " - " + oArticle.Name;
                }
                else
                {
                    artikelText = oIndividual.ModelNo + " - " + oIndividual.Name;
                }

                return artikelText;
            }
        }

        public virtual string BarCode
        {
            get
            {
                if (!Empty(this.oArticleIndividual))
                {
                    return this.oArticleIndividual.BarCode;
                }

                return "---------";
            }
        }

        public virtual string Comment
        {
            get
            {
                return cComment;
            }
            set
            {
                // Assigning an equal value changes nothing. A new value marks the row changed and
                // sets Received, so editing the comment of an unreceived row queues an insert of
                // it; the other edit setters work the same way.
                if (value != this.cComment)
                {
                    this.cComment = value;
                    this.lHasChanged = true;
                    this.Received = true;
                }
            }
        }

        public virtual bool Followup
        {
            get
            {
                return lFollowup;
            }
            set
            {
                if (value != this.lFollowup)
                {
                    this.lFollowup = value;
                    this.lHasChanged = true;
                    this.Received = true;
                }
            }
        }

        public virtual string FollowupBy
        {
            get
            {
                return cFollowupBy;
            }
            set
            {
                if (value != this.cFollowupBy)
                {
                    this.cFollowupBy = value;
                    this.lHasChanged = true;
                    this.Received = true;
                }
            }
        }

        public virtual __Date FollowupDeadline
        {
            get
            {
                return this.dFollowUpDeadline;
            }

            set
            {
                if (value != this.dFollowUpDeadline)
                {
                    this.dFollowUpDeadline = value;
                    this.lHasChanged = true;
                    this.Received = true;
                }
            }
        }

        public virtual string BimID
        {
            get
            {
                return this.cBimID;
            }
        }

        /// <summary>
        /// The localized yes text when follow-up is set, empty otherwise.
        /// </summary>
        public virtual string FollowUpText
        {
            get
            {
                if (this.lFollowup)
                {
                    return Languages.Language.GetLang("LANG_YES");
                }

                return "";
            }
        }

        public virtual ArticleIndividual Individ
        {
            get
            {
                return this.oArticleIndividual;
            }
        }

        public virtual string IndividNo
        {
            get
            {
                if (!Empty(oArticleIndividual))
                {
                    return oArticleIndividual.ArticleNo;
                }

                return "";
            }
        }

        public override int OccurrenceId
        {
            get
            {
                return this.nOccurrenceID;
            }
        }

        /// <summary>
        /// Setting the order does not mark the row changed. It only feeds Agreement, Supplier,
        /// StatusIconIndex and GetOrderStatus.
        /// </summary>
        public virtual Order Order
        {
            get
            {
                return this.oOrder;
            }
            set
            {
                this.oOrder = value;
            }
        }

        public virtual int OrderedQuantity
        {
            get
            {
                return nOrderedQuantity;
            }
        }

        public virtual bool Received
        {
            get
            {
                return this.lReceived;
            }
            // Changing to true queues an insert; changing to false queues a delete only when the
            // row was stored. Reverting before Save cancels the pending change instead.
            // Setting the current value again does nothing.
            set
            {
                if (value == this.lReceived)
                {
                    return;
                }
                this.lReceived = value;
                if (value)
                {
                    if (this.lDeleted)
                    {
                        this.lDeleted = false;
                    }
                    else
                    {
                        this.lNew = true;
                    }
                    return;
                }
                if (this.lNew)
                {
                    this.lNew = false;
                }
                else
                {
                    this.lDeleted = true;
                }
            }
        }

        public virtual string ReceivedBy
        {
            get
            {
                return this.cReceivedBy;
            }
        }

        public virtual string ReceivedDate
        {
            get
            {
                return this.cReceivedDate;
            }
        }

        /// <summary>
        /// oOccursIn has to be a Room. The architect number is added after a slash only when it is
        /// set. For example, function number 1.02, architect number A12 and name Office give
        /// "1.02/A12 - Office".
        /// </summary>
        public virtual string RoomText
        {
            get
            {
                Room oRoom = (Room)oOccursIn;
                string rumText = "";
                if (!Empty(oRoom.ArcitectNumber))
                {
                    rumText = "/" + oRoom.ArcitectNumber;
                }
                return oRoom.RoomFunctionNumber + rumText + " - " + oRoom.Name;
            }
        }

        /// <summary>
        /// Works like AlternativID: it returns a placeholder without an individual, and the setter
        /// marks the row changed so Save forwards to the individual's own save.
        /// </summary>
        public virtual string SerialNo
        {
            get
            {
                if (!Empty(this.oArticleIndividual))
                {
                    return this.oArticleIndividual.SerialNo;
                }
                return "---------";
            }
            set
            {
                if (!Empty(oArticleIndividual))
                {
                    oArticleIndividual.SerialNo = value;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// The getter returns the base class status, while the setter compares against and writes
        /// cStatus, then marks the row changed and received.
        /// </summary>
        public override string Status
        {
            get
            {
                return base.Status;
            }
            set
            {
                if (value != this.cStatus)
                {
                    this.cStatus = value;
                    this.lHasChanged = true;
                    this.Received = true;
                }
            }
        }

        /// <summary>
        /// Returns 10 for a received row; otherwise 6 for an addition order and 5 for any other
        /// order.
        /// </summary>
        public override int StatusIconIndex
        {
            get
            {
                if (this.lReceived)
                {
                    return 10;
                }
                if (IsInstanceOf(this.oOrder, "ADDITIONORDER"))
                {
                    return 6;
                }
                return 5;
            }
        }

        public virtual Supplier Supplier
        {
            get
            {
                Agreement agreement = this.Agreement;

                if (Empty(agreement))
                {
                    return null;
                }
                return agreement.Supplier;
            }
        }

        /// <summary>
        /// Passes the first argument, or NIL when none is given, to the order's GetStatus; Order
        /// has to be set.
        /// </summary>
        public virtual string GetOrderStatus(params __Usual[] args)
        {
            __Usual uType = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
            return this.Order.GetStatus(uType);
        }

        public ConsignationOrderEquipment(DBItem oItem, DBItem oOccursIn, Project oProject, SQLQuery oQuery)
            : base(oItem, oOccursIn, oProject, oQuery, null)
        {
            cBimID = cBimID == null ? "" : cBimID;
            cReceivedDate = cReceivedDate == null ? "" : cReceivedDate;
            cReceivedBy = cReceivedBy == null ? "" : cReceivedBy;
            cComment = cComment == null ? "" : cComment;
            cFollowupBy = cFollowupBy == null ? "" : cFollowupBy;

            // Copies nID as it stands after the base constructor into nOccurrenceID before Load
            // overwrites nID with the row's own id. This keeps the occurrence id available for the
            // insert.
            this.nOccurrenceID = this.nID;

            // Without a query the object starts unreceived with empty fields, ready for Received =
            // true to create a row.
            if (!Empty(oQuery))
            {
                this.Load(oQuery);
            }
        }

        public override bool Load(SQLQuery oQuery)
        {
            this.nID = FromDBToInt(oQuery.FieldGetByName("id"));
            this.cReceivedDate = FromDBToString(oQuery.FieldGetByName("received"));
            // A row counts as received exactly when its received date is non-empty.
            if (Empty(this.cReceivedDate))
            {
                this.lReceived = false;
            }
            else
            {
                this.lReceived = true;
            }
            this.cReceivedBy = FromDBToString(oQuery.FieldGetByName("received_by"));
            this.nQuantity = FromDBToInt(oQuery.FieldGetByName("quantity"));
            nOrderedQuantity = FromDBToInt(oQuery.FieldGetByName("ordered_quantity"));
            this.cOwner = FromDBToString(oQuery.FieldGetByName("owner"));

            cBimID = FromDBToString(oQuery.FieldGetByName("bim_id"));
            lFollowup = FromDBToLogic(oQuery.FieldGetByName("followup"));
            cFollowupBy = FromDBToString(oQuery.FieldGetByName("followup_by"));
            dFollowUpDeadline = FromDBToDate(oQuery.FieldGetByName("followup_deadline"));
            cStatus = FromDBToString(oQuery.FieldGetByName("status"));
            cComment = FromDBToString(oQuery.FieldGetByName("comment"));

            // The individual is built from the same query row as this equipment.
            if (!Empty(oQuery.FieldGetByName("individual_id")))
            {
                oArticleIndividual = new ArticleIndividual(this, this.oOccursIn, this.oProject, oQuery);
                oArticleIndividual.Load(oQuery);
            }

            return
                true;
        }

        public override bool Save()
        {
            SQLQuery query;

            ConsignationManager oConsignationManager;
            oConsignationManager = (ConsignationManager)this.oProject.ConsignationManager;

            if (this.lDeleted)
            {
                // On success the fields return to their defaults so the object reads as not
                // received. lDeleted is cleared either way.
                query =
                    new SQLQuery("DELETE FROM consignation_equipment WHERE id=?",
                            new __Array(new __Usual[] { this.nID }));
                this.lDeleted = false;
                if (query.Success)
                {
                    this.lReceived = false;
                    this.cReceivedDate = "";
                    this.cReceivedBy = "";
                    cComment = "";
                    this.nQuantity = 0;
                    this.lFollowup = false;
                    this.cFollowupBy = "";
                    this.dFollowUpDeadline = __Date.NullDate();
                    this.cStatus = "";
                }
                else
                {
                    // The row is still stored, so it still counts as received.
                    this.lReceived = true;
                }
            }
            else if (this.lNew)
            {

                // The next id is taken from the sequence first, so nID is known before the insert
                // and matches the stored row.
                query = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "consignation_equipment_id_seq" }));
                if (!query.Success)
                {
                    query.Close();
                    return false;
                }

                this.nID = FromDBToInt(query.FieldGet(1));

                query.Close();

                // A new receipt records the full ordered quantity.
                this.nQuantity = nOrderedQuantity;

                // An empty status falls back to the first configured status option.
                if (Empty(cStatus))
                {
                    cStatus = (string)oConsignationManager.ConsignationEquipmentStatusOptions[0];
                }

                // individual_id is sent as 0 when no individual is linked. The second array holds
                // one flag per parameter, in the same order.
                query =
                    new SQLQuery("INSERT INTO consignation_equipment (id, occurrence_id, individual_id, comment, quantity, followup, followup_by, followup_deadline, status) " +
                            " VALUES (?,?,?,?,?,?,?,?,?)",
                            new __Array(new __Usual[] { this.nID, this.nOccurrenceID, !Empty(this.oArticleIndividual) ? this.oArticleIndividual.ID : 0, this.cComment, this.nQuantity, this.lFollowup, this.cFollowupBy, this.dFollowUpDeadline, this.cStatus }),
                            new __Array(new __Usual[] { false, false, true, true, false, false, true, true, false }));

                // A failed insert leaves the row not received, as it is stored.
                this.lReceived = query.Success;

                // Both flags are cleared whether or not the insert succeeded, so the next Save
                // does not repeat it.
                this.lNew = false;
                this.lHasChanged = false;

            }
            else if (this.lHasChanged)
            {
                // Writes every editable column, not only the changed ones; nID identifies the row.
                query =
                    new SQLQuery("UPDATE consignation_equipment SET comment=?, quantity=?, followup=?, followup_by=?, followup_deadline=?, status=? WHERE id=?",
                            new __Array(new __Usual[] { cComment, this.nQuantity, this.lFollowup, this.cFollowupBy, this.dFollowUpDeadline, this.cStatus, this.nID }),
                            new __Array(new __Usual[] { true, false, false, true, true, true, false }));

                // lHasChanged stays set after a failure, so the next Save tries the update again.
                if (query.Success)
                {
                    this.lHasChanged = false;
                }

            }
            else
            {
                // With nothing pending, the individual is not saved here either.
                return true;
            }

            bool lResult = query.Success;

            query.Close();

            // Runs after whichever statement ran, whatever its result. The returned value reflects
            // only the consignation statement.
            if (!Empty(this.oArticleIndividual) && this.oArticleIndividual.HasChanged)
            {
                this.oArticleIndividual.Save();
            }

            return lResult;
        }
    }
}
