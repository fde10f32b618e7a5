/*
 * Applies one set of consignation field edits to every consignation_equipment row that matches an
 * item restriction, not to a single row. A subclass supplies the restriction as an SQL fragment
 * (cItemRestrictionQueryPart) and its parameters (aItemRestrictionQueryPart). Each property setter
 * stores a value and raises a matching lSet flag. Save either deletes all matching rows, or
 * inserts any missing rows with the default status and then runs one UPDATE that writes only the
 * flagged fields. Loading is not supported here, so the received state has to come from a
 * subclass.
 */
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class ConsignationMultipleEditOccurrence : PurchaseOccurrenceAccumulated
    {
        /// <summary>
        /// Set in the constructor when the occurrence is in an addition order. Save then reads
        /// addition_order_occurrence instead of joining agreement_occurrence with order_occurrence.
        /// </summary>
        protected bool lInAdditionOrder = false;

        /// <summary>
        /// Whether matching rows are taken to exist. A pending delete runs only while this is true,
        /// and the update branch of Save sets it.
        /// </summary>
        protected bool lReceived = false;

        protected string cComment = "";

        protected string cFollowupBy = "";

        protected string cStatus = "";

        protected __Date dFollowUpDeadline;

        protected bool lFollowup = false;

        /// <summary>
        /// The lSet flags record which fields were assigned since the last Save. The UPDATE touches
        /// only those columns and leaves other values on each row as they are.
        /// </summary>
        protected bool lSetComment = false;

        protected bool lSetFollowup = false;

        protected bool lSetFollowupBy = false;

        protected bool lSetFollowupDeadline = false;

        protected bool lSetStatus = false;

        /// <summary>
        /// SQL condition with ? placeholders that narrows the rows; its values sit in
        /// aItemRestrictionQueryPart in placeholder order. Save appends it after an "and", so it
        /// has to hold a condition.
        /// </summary>
        protected string cItemRestrictionQueryPart = "";

        protected __Array aItemRestrictionQueryPart = null;

        public virtual string Comment
        {
            set
            {
                // Each edit also sets Received to true, so any field change cancels a pending
                // delete; the other setters follow the same pattern with their own lSet flag.
                cComment = value;
                this.lHasChanged = true;
                this.Received = true;
                lSetComment = true;
            }
        }

        public virtual bool Followup
        {
            set
            {
                lFollowup = value;
                this.lHasChanged = true;
                this.Received = true;
                lSetFollowup = true;
            }
        }

        public virtual string FollowupBy
        {
            set
            {
                cFollowupBy = value;
                this.lHasChanged = true;
                this.Received = true;
                lSetFollowupBy = true;
            }
        }

        public virtual __Date FollowupDeadline
        {
            set
            {
                dFollowUpDeadline = value;
                this.lHasChanged = true;
                this.Received = true;
                lSetFollowupDeadline = true;
            }
        }

        /// <summary>
        /// Write-only. True clears the pending delete, and false sets lDeleted so the next Save
        /// removes all matching rows; lReceived itself is not changed here.
        /// </summary>
        public virtual bool Received
        {
            set
            {
                if (value)
                {
                    lDeleted = false;
                }
                else
                {
                    this.lDeleted = true;
                }
            }
        }

        public virtual string Status
        {
            set
            {
                cStatus = value;
                this.lHasChanged = true;
                this.Received = true;
                lSetStatus = true;
            }
        }

        public ConsignationMultipleEditOccurrence(DBItem oItem, DBItem oOccursIn, Project oProject)
            : base(oItem, oOccursIn, null, oProject)
        {
            cComment = cComment == null ? "" : cComment;
            cFollowupBy = cFollowupBy == null ? "" : cFollowupBy;
            cStatus = cStatus == null ? "" : cStatus;
            cItemRestrictionQueryPart = cItemRestrictionQueryPart == null ? "" : cItemRestrictionQueryPart;

            if (IsInstanceOf(oOccursIn, "ADDITIONORDER"))
            {
                lInAdditionOrder = true;
            }
        }

        public override bool Save()
        {
            __Array aUpdateParts;
            SQLQuery query;
            string OrderParts = "";
            bool lSuccess = false;
            __Array aUpdateTypes;
            __Array aRestrictionTypes;

            ConsignationManager oConsignationManager;
            oConsignationManager = (ConsignationManager)this.oProject.ConsignationManager;

            // OrderParts is the shared tail for DELETE ... USING and UPDATE ... FROM. It holds the
            // occurrence tables aliased ooc, the link to consignation_equipment by occurrence_id,
            // and the item restriction.
            if (lInAdditionOrder)
            {
                OrderParts += " addition_order_occurrence ooc ";
            }
            else
            {
                OrderParts += " agreement_occurrence ao JOIN order_occurrence ooc USING (occurrence_id) ";
            }

            OrderParts += "WHERE consignation_equipment.occurrence_id = ooc.occurrence_id and " + cItemRestrictionQueryPart;

            // One false flag per restriction parameter, so this array can be merged after the
            // update flags and stay aligned with the merged parameters.
            aRestrictionTypes = ArrayCreate(ALen(aItemRestrictionQueryPart));
            AFill(aRestrictionTypes, false, __Usual._NIL, __Usual._NIL);

            // A pending delete takes priority over pending edits.
            if (this.lDeleted)
            {
                // Delete flera.
                this.lDeleted = false;
                // With nothing stored there is nothing to delete, so the request is dropped and
                // reported as a success; lDeleted is already cleared, so it does not repeat.
                if (!this.lReceived)
                {
                    return true;
                }

                string cQuery =
                    "DELETE FROM consignation_equipment USING " + OrderParts;
                query = new SQLQuery(cQuery, aItemRestrictionQueryPart, false);

                this.lReceived = false;
            }
            else if (this.lHasChanged)
            {
                // Received
                string cUpdateParts, cAddParts, cInsertParts;

                // The missing rows are created first so the following UPDATE has a row for every
                // match. There is one row per article individual with quantity 1, or, through the
                // LEFT JOIN, one row for an occurrence with no individuals carrying the occurrence
                // quantity. For example, an occurrence of quantity 4 with no individuals gives one
                // row of 4, and one with 3 individuals gives three rows of 1.
                cInsertParts = " INSERT INTO consignation_equipment (status, occurrence_id, individual_id, quantity) " +
                " SELECT ?, ooc.occurrence_id, ai.individual_id, CASE WHEN ai.individual_id IS NULL THEN ooc.quantity ELSE 1 END ";

                if (lInAdditionOrder)
                {
                    cInsertParts += " FROM addition_order_occurrence ooc ";
                }
                else
                {
                    cInsertParts += " FROM order_occurrence ooc JOIN agreement_occurrence aoc USING (occurrence_id, agreement_id) ";
                }

                cInsertParts +=
                  "\tLEFT JOIN article_individual ai USING (occurrence_id) ";

                // NOT EXISTS skips pairs already stored and treats two NULL individual ids as
                // equal, so repeated saves add no second row for the same pair.
                cInsertParts += " WHERE NOT EXISTS (SELECT * FROM consignation_equipment ce WHERE ce.occurrence_id=ooc.occurrence_id AND \t\t\t(ce.individual_id=ai.individual_id OR ce.individual_id IS NULL AND ai.individual_id IS NULL)) \tAND " + cItemRestrictionQueryPart;

                // The status placeholder comes first in the SQL, so the first status option is
                // placed before the restriction values.
                query = new SQLQuery(cInsertParts, ArrayMerge(new __Array(new __Usual[] { oConsignationManager.ConsignationEquipmentStatusOptions[0] }), aItemRestrictionQueryPart), false);

                if (!query.Success)
                {
                    query.Close();
                    return false;
                }

                query.Close();

                aUpdateParts = new __Array();
                aUpdateTypes = new __Array();

                // lSuccess is reused here as a first-clause marker: while it is true the next
                // field writes "SET ", and after that ", ".
                lSuccess = true;

                cUpdateParts = "UPDATE consignation_equipment ";

                if (this.lSetComment)
                {
                    cAddParts = lSuccess ? "SET " : ", ";
                    cUpdateParts += cAddParts + " comment = ? ";
                    if (lSuccess)
                    {
                        lSuccess = false;
                    }
                    AAdd(aUpdateParts, this.cComment);
                    AAdd(aUpdateTypes, true);
                }

                if (this.lSetFollowup)
                {
                    cAddParts = lSuccess ? "SET " : ", ";

                    cUpdateParts += cAddParts + " followup =? ";
                    if (lSuccess)
                    {
                        lSuccess = false;
                    }
                    AAdd(aUpdateParts, this.lFollowup);
                    AAdd(aUpdateTypes, false);
                }

                if (this.lSetFollowupBy)
                {
                    cAddParts = lSuccess ? "SET " : ", ";

                    cUpdateParts += cAddParts + " followup_by =? ";
                    if (lSuccess)
                    {
                        lSuccess = false;
                    }
                    AAdd(aUpdateParts, this.cFollowupBy);
                    AAdd(aUpdateTypes, true);
                }

                if (this.lSetFollowupDeadline)
                {
                    cAddParts = lSuccess ? "SET " : ", ";

                    cUpdateParts += cAddParts + " followup_deadline =? ";
                    if (lSuccess)
                    {
                        lSuccess = false;
                    }
                    AAdd(aUpdateParts, this.dFollowUpDeadline);
                    AAdd(aUpdateTypes, true);
                }

                if (this.lSetStatus)
                {
                    cAddParts = lSuccess ? "SET " : ", ";

                    cUpdateParts += cAddParts + " status = ? ";
                    if (lSuccess)
                    {
                        lSuccess = false;
                    }
                    AAdd(aUpdateParts, this.cStatus);
                    AAdd(aUpdateTypes, true);
                }

                // UPDATE ... FROM joins the occurrence tables through OrderParts, so only rows of
                // matching occurrences are updated.
                cUpdateParts += " FROM " + OrderParts;

                // Parameters follow placeholder order: the flagged field values first, then the
                // restriction values. The flag arrays are merged in the same order.
                query = new SQLQuery(cUpdateParts, ArrayMerge(aUpdateParts, aItemRestrictionQueryPart), ArrayMerge(aUpdateTypes, aRestrictionTypes));

                // Reset flags
                this.lHasChanged = false;
                // lHasChanged and the flags are cleared before the result is read, so the next
                // Save sends nothing unless fields are set again.
                this.lSetComment = false;
                this.lSetFollowup = false;
                this.lSetFollowupBy = false;
                this.lSetFollowupDeadline = false;
                this.lSetStatus = false;

                // Marks the rows as stored so that a later Received = false can delete them.
                this.lReceived = true;
            }
            else
            {
                return true;
            }

            bool lResult = query.Success;

            query.Close();

            return lResult;
        }

        public override bool Load(SQLQuery oQuery)
        {
            // Not possible to Load Consignation Equipment with ConsignationMultipleEditOccurrence
            return false;
        }
    }
}
