/*
 * Represents a supplier agreement under a tender as a tree item that loads, edits and saves one
 * agreement row and reads related data through parameterized SQL. Editable properties mark the
 * object as changed only when a new value differs, and Save then chooses one of insert, delete or
 * update. Monetary totals are computed lazily by LoadValues and cached behind lValuesLoaded, which
 * Load clears. Occurrences lists the agreement's accumulated purchase lines.
 * OccurrencesToAgreement merges two identically sorted queries to offer the supplier's tender
 * lines that are not yet in any agreement, together with their rooms and alternatives.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.RDD;
using System.Windows.Forms;

using VOGUIClasses;
using VOWin32APILibrary;
using Languages;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// A tree node whose parent is a Tender, with the tender id held in nParentID. Its children are
    /// captioned as orders through ChildType.
    /// </summary>
    public class Agreement : LevelItem
    {
        /// <summary>
        /// Supplier key passed to the constructor and written on insert; OccurrencesToAgreement
        /// filters offered articles by it. Setting Supplier or Offer does not update it.
        /// </summary>
        protected int nSupplierId;
        /// <summary>
        /// Supplier object read by Label and SupplierName; it is set directly or taken from the
        /// offer by the Offer setter.
        /// </summary>
        protected Supplier oSupplier;
        /// <summary>
        /// Offer handed to every OfferedArticle that the occurrence properties build.
        /// </summary>
        protected Offer oOffer; 

        /// <summary>
        /// The fields from dAgreementDate to nSumOption mirror agreement columns; Load fills them
        /// and the UPDATE branch of Save writes them back.
        /// </summary>
        protected __Date dAgreementDate;
        protected string cComment;
        protected string cNo;
        protected bool lLocked;
        protected bool lDirectPurchase;
        /// <summary>
        /// sum_purchase and sum_option are stored values edited through properties, separate from
        /// the computed totals below.
        /// </summary>
        protected __Float nSumPurchase;
        protected __Float nSumOption;

        /// <summary>
        /// Computed by LoadValues in base currency: the value of agreed quantities, the value of
        /// option quantities, and the two combined.
        /// </summary>
        protected __Float nValue;
        protected __Float nValueOption;
        protected __Float nSumValue;

        /// <summary>
        /// Values of ordered quantities and of addition order quantities, also filled by
        /// LoadValues; SumOrderValue adds them together.
        /// </summary>
        protected __Float nValueOrder;
        protected __Float nValueAdditionOrder;

        /// <summary>
        /// Cache flag for the five computed totals; while it is true, LoadValues(false) returns
        /// without querying. Load and the ValuesLoaded setter reset it.
        /// </summary>
        protected bool lValuesLoaded;

        /// <summary>
        /// The agreement with a supplier on a tender; id 0 makes a new one.
        /// </summary>
        public Agreement(__Usual nId, __Usual nSupplierId, __Usual nTenderId, __Usual cNo, __Usual cName, __Usual oProject)
            : base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)__Usual.ToObject(oProject))
        {
            // The untyped arguments are converted with the same FromDBTo helpers used for query
            // fields, so raw column values can be passed straight in.
            this.nSupplierId = Library_XSharp.Functions.FromDBToInt(nSupplierId);
            // The tender id becomes the parent id; TenderId, ParentStrId, Load and Save all read
            // it from nParentID.
            this.nParentID = Library_XSharp.Functions.FromDBToInt(nTenderId);
            this.cNo = Library_XSharp.Functions.FromDBToString(cNo);
            // Comment starts as an empty string, so the first StrEquals check in the Comment
            // setter compares against a string.
            this.cComment = "";
        }

        #region Properties
        public virtual __Float AdditionOrderValue
        {
            get
            {
                // Goes through the cached load, so the first read of any value property runs all
                // three LoadValues queries and later reads reuse the results.
                LoadValues(false);
                return this.nValueAdditionOrder;
            }
        }

        public virtual __Date AgreementDate
        {
            get
            {
                // Persisted fields are read after MakeValid, while the computed totals go through
                // LoadValues instead.
                MakeValid();
                return this.dAgreementDate; 
            }
            set
            {
                __Date dTemp = value;
                // Only a real change marks the object dirty, which lets Save skip the UPDATE when
                // nothing was edited.
                if (dTemp != this.dAgreementDate)
                {
                    this.dAgreementDate = dTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public override string ChildType
        {
            get
            {
                // Children of an agreement are captioned with the translated order label.
                return Language.GetLang("LANG_ORDER");
            }
        }

        public virtual string Comment
        {
            get
            {
                MakeValid();
                return this.cComment;
            }
            set
            {
                string cTemp = value;
                // StrEquals decides equality; when it reports the strings as equal, the change
                // flag is left untouched.
                if (!Library_XSharp.Functions.StrEquals(cTemp, this.cComment))
                {
                    this.cComment = cTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public override __Array ContextMenuAIDs
        {
            get
            {
                // Each inner array holds a numeric command id, a translated caption and true; the
                // last entry has a NIL caption.
                return new __Array(
                    new __Usual[]{
                        new __Array(new __Usual[] { 1141, Language.GetLang("LANG_ADD_ORDER"), true }), 
                        new __Array(new __Usual[] { 1139, Language.GetLang("LANG_ADD_ADDITIONAL_ORDER"), true }),
                        new __Array(new __Usual[] { 1142, Language.GetLang("LANG_LOG"), true }), 
                        new __Array(new __Usual[] { 1140, __Usual._NIL, true })
                    }
                );
            }
        }

        public virtual bool DirectPurchase
        {
            get
            {
                MakeValid();
                return this.lDirectPurchase; 
            }
            set
            {
                bool lTemp = value;
                if (lTemp != this.lDirectPurchase)
                {
                    this.lDirectPurchase = lTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public override LevelItemFactory Factory
        {
            get
            {
                // A new factory instance is returned on every read.
                return new AgreementLevelItemFactory();
            }
        }

        public override string Label
        {
            get
            {
                // Built from number, name and supplier name: number "12", name "Beds" and a
                // supplier named S give "12 - Beds / S". It reads oSupplier.Name directly, so
                // oSupplier has to be set beforehand.
                return this.cNo + " - " + this.cName + " / " + this.oSupplier.Name;
            }
        }

        public virtual bool Locked
        {
            get
            {
                MakeValid();
                return this.lLocked;
            }
            set
            {
                bool lTemp = value;
                if (lTemp != this.lLocked)
                {
                    this.lLocked = lTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public virtual string No
        {
            get
            {
                // No skips MakeValid and returns the field as held; for a new agreement, Save
                // replaces it with the number from create_agreement_no.
                return this.cNo;
            }
            set
            {
                string cTemp = value;
                if (!Library_XSharp.Functions.StrEquals(cTemp, this.cNo))
                {
                    this.cNo = cTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public override __Array Occurrences
        {
            get
            {
                // Starts empty and is returned empty when the query fails.
                var occurrences = new __Array(new __Usual[] { });

                // Returns one row per offered article in the agreement.
                // purchase_occurrence('agreement', agreement id, project number) yields
                // per-occurrence rows, and GROUP BY folds them while summing quantities and
                // counts. Every non-aggregated select expression is repeated in GROUP BY, so a new
                // column must be added in both places. Sorting: a part of article "3.1",
                // alternative 2, with its own number "7" gets the key "3.1.27". A row without a
                // parent has a null key, because || with null yields null, and falls back to its
                // own article_func_no.
                SQLQuery query = new SQLQuery("SELECT a.article_func_no, a.bim_id, sum(p.agreement_quantity) AS quantity, sum(p.agreement_quantity_option) AS quantity_option, sum(ordered_quantity) as oocc_sum, " +
                                              " ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , " +
                                              "oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, " +
                                              "oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, " +
                                              "evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name, " +
                                              " offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, present_value(oa.offered_article_id) AS present_value " +
                                              ", count(addition_order_quantity) as aoocc_count, count(ordered_quantity) as oocc_count, count(agreement_quantity) as aoc_count" +
                                              ", sum(p.individual_count) AS individual_count, sum(p.order_count) AS order_count, sum(p.consignation_count) AS consignation_count, sum(received_quantity) AS received_quantity " +
                                              "FROM purchase_occurrence('agreement',?,?) p " +
                                              " LEFT JOIN article a ON a.article_id=p.article_id" +
                                              " LEFT JOIN tender_article ta ON p.article_id = ta.article_id AND p.tender_id = ta.tender_id " +
                                              ", offered_article oa LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
                                              " WHERE oa.offered_article_id=p.offered_article_id " +
                                              " GROUP BY a.article_func_no, a.bim_id, " + 
                                              " ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion , " +
                                              "oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, " +
                                              "oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, " +
                                              "offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name " +
                                              "ORDER BY COALESCE(a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'')||COALESCE(a.article_func_no, oa.article_no, ''),a.article_func_no)",
                                              new __Array(new __Usual[] { this.nID, this.oProject.Number }),
                                              false
                                             );

                // The query is closed on every exit path, including this failure return.
                if (!query.Success)
                {
                    query.Close();
                    return occurrences;
                }

                while (!query.EOF)
                {
                    TenderArticle oTenderArticle = null;
                    // A TenderArticle is built only when the row's article_id is not empty;
                    // otherwise the OfferedArticle gets a null tender article.
                    if (!XSharp.RT.Functions.Empty(query.FieldGetByName("article_id")))
                    {
                        oTenderArticle = new TenderArticle(
                             (__Usual)this.oProject,
                             (__Usual)query,
                             (__Usual)this.oParent,
                             false
                        );
                        // The tender article is filled from the same query row after construction.
                        oTenderArticle.LoadPartly(query);
                    }
                    int nId = Library_XSharp.Functions.FromDBToInt(query.FieldGetByName("offered_article_id"));

                    // The offered article, its tender article and the accumulated occurrence all
                    // receive the current row. The selected columns therefore have to suit each of
                    // their Load methods.
                    OfferedArticle oOfferedArticle = new OfferedArticle(nId, this.oProject, this.oOffer, oTenderArticle);
                    oOfferedArticle.Load(query);

                    AgreementOccurrenceAccumulated oOcc = new AgreementOccurrenceAccumulated(
                         oOfferedArticle,
                         this,
                         this.oProject
                    );

                    // The accumulated occurrence reads the summed quantities and counts of this
                    // grouped row.
                    oOcc.Load(query);
                    XSharp.RT.Functions.AAdd(occurrences, oOcc);

                    // Advancing one row is what eventually brings the loop to EOF.
                    query.Skip(1);
                };

                query.Close();
                return occurrences;
            }
        }

        public virtual __Array OccurrencesToAgreement
        {
            get
            {
                AgreementOccurrenceAccumulatedToInclude oAOcc;
                AgreementOccurrenceForPurchase oAOccRoom;
                OfferedArticle oOfferedArticle;
                TenderArticle oArticle;

                // Returned empty if either query fails.
                __Array occurrences = new __Array(new __Usual[] { });
                // Selects this supplier's offered articles for the parent tender whose tender
                // occurrences have no agreement_occurrence row yet, meaning lines not placed in
                // any agreement. The sort on article_func_no, alternative_no and
                // offered_article_id must match queryRooms for the merge below.
                SQLQuery query = new SQLQuery(
                     " SELECT a.article_id, a.article_func_no, a.bim_id, a.budget_group, a.responsibility, ta.name, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, evaluation_sum(oa.offered_article_id) AS evaluation_sum, m.name as manufacturer_name, " +
                     " offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, present_value(oa.offered_article_id) AS present_value " +
                     " FROM tender_occurrence toc, purchase_occurrence po, article a, tender_article ta, offered_article oa " +
                     " LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
                     " WHERE (toc.occurrence_id=po.occurrence_id) AND (a.article_id=po.article_id) AND (po.article_id = ta.article_id AND po.article_tender_id = ta.tender_id) AND (oa.article_id = po.article_id AND oa.tender_id=po.article_tender_id) " +
                     "AND NOT EXISTS ( " +
                     "    SELECT occurrence_id FROM agreement_occurrence ao " +
                     "    WHERE toc.occurrence_id = ao.occurrence_id " +
                     " ) " +
                     "AND oa.supplier_id=? AND toc.tender_id=? " +
                     " GROUP BY a.article_id, a.article_func_no, ta.name, a.bim_id, a.budget_group, a.responsibility, oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, oa.price, oa.currency, oa.article_no, oa.article_name, oa.article_model, oa.fabricate, oa.comment, oa.evaluation, oa.alternative_to, oa.alternative_no, oa.oa_status, oa.part_of, a_part_of.article_func_no, offered_article_price_correction(oa.offered_article_id), value_to_base_currency(oa.price, oa.currency), present_value(oa.offered_article_id), oa_part_of.alternative_no, m.name " +
                     "ORDER BY a.article_func_no, oa.alternative_no, oa.offered_article_id",
                     new __Array(new __Usual[] { this.nSupplierId, this.oParent.ID })
                );

                if (!query.Success)
                {
                    query.Close();
                    return occurrences;
                }

                /* Rooms for Line */
                SQLQuery queryRooms = new SQLQuery(
                     "SELECT r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, oa.offered_article_id, toc.quantity, toc.quantity_option, toc.owner, a.article_id, r.id as room_id, toc.occurrence_id, 0 as quantity_id, toc.tender_id, ? as agreement_id" +
                     " FROM tender_occurrence toc, purchase_occurrence po, room r, article a, tender_article ta, offered_article oa " +
                     " LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
                     " WHERE (toc.occurrence_id=po.occurrence_id) AND (po.room_id=r.id) AND (a.article_id=po.article_id) AND (po.article_id = ta.article_id AND po.article_tender_id = ta.tender_id) AND (oa.article_id = po.article_id AND oa.tender_id=po.article_tender_id) " +
                     "AND NOT EXISTS ( " +
                     "    SELECT occurrence_id FROM agreement_occurrence ao " +
                     "    WHERE toc.occurrence_id = ao.occurrence_id " +
                     " ) " +
                     "AND oa.supplier_id=? AND toc.tender_id=? " +
                     " ORDER BY a.article_func_no, oa.alternative_no, oa.offered_article_id, r.room_func_no ",
                     new __Array(new __Usual[] { this.nID, this.nSupplierId, this.oParent.ID })
                );
                // queryRooms returns one row per room occurrence under the same filters. Its
                // parameters are agreement id (selected back as agreement_id), supplier id and
                // tender id, in that order. It sorts by the same keys as query plus room_func_no,
                // so each offered article's rooms form one contiguous run. If it fails, both
                // queries are closed.
                if (!queryRooms.Success)
                {
                    queryRooms.Close();
                    query.Close();
                    return occurrences;
                }

                // Merge walk: each offered-article row consumes the run of room rows that belongs
                // to it.
                while (!query.EOF)
                {
                    int nId = Library_XSharp.Functions.FromDBToInt(query.FieldGetByName("offered_article_id"));

                    oArticle = new TenderArticle(
                            (__Usual)this.oProject,
                            (__Usual)query,
                            (__Usual)this.oParent,
                            false
                    );
                    // Name, number and BIM id are set explicitly from the selected columns after
                    // construction.
                    oArticle.Name = (string)query.FieldGetByName("name");
                    oArticle.ArticleNumber = (string)query.FieldGetByName("article_func_no");
                    oArticle._BimID = Library_XSharp.Functions.FromDBToString(query.FieldGetByName("bim_id"));

                    oOfferedArticle = new OfferedArticle(nId, this.oProject, this.oOffer, oArticle);
                    oOfferedArticle.Load(query);

                    oAOcc = new AgreementOccurrenceAccumulatedToInclude(
                         (__Usual)oOfferedArticle,
                         (__Usual)this,
                         (__Usual)this.oProject
                    );
                    // The accumulated line starts with zero quantities and is included; the actual
                    // quantities sit on the room occurrences added below.
                    oAOcc.Quantity = 0;
                    oAOcc.QuantityOption = 0;
                    oAOcc.Include = true;

                    /* rooms assigned */
                    while (!queryRooms.EOF && query.FieldGetByName("offered_article_id") == queryRooms.FieldGetByName("offered_article_id"))
                    {
                        // Room rows are consumed while their offered_article_id equals the main
                        // row's, and the first non-matching row waits for a later main row. Main
                        // rows for offered articles 5 and 9 with room rows 5, 5, 9 give two rooms
                        // to 5 and one to 9. If the two sort orders diverged, rooms would be
                        // skipped or attached nowhere.
                        Room oQRoom = new Room((int)queryRooms.FieldGetByName("id"), oProject, queryRooms, false);
                        oQRoom.Name = Library_XSharp.Functions.FromDBToString(queryRooms.FieldGetByName("name"));
                        oQRoom.RoomFunctionNumber = Library_XSharp.Functions.FromDBToString(queryRooms.FieldGetByName("room_func_no"));
                        oQRoom.ArcitectNumber = Library_XSharp.Functions.FromDBToString(queryRooms.FieldGetByName("arcitect_no"));
                        oQRoom.UserRoomNumber = Library_XSharp.Functions.FromDBToString(queryRooms.FieldGetByName("user_room_no"));

                        oAOccRoom = new AgreementOccurrenceForPurchase(
                             (__Usual)oAOcc,
                             (__Usual)oQRoom,
                             (__Usual)this.oProject,
                             (__Usual)queryRooms);
                        // Per-room quantity, option quantity and owner come from
                        // tender_occurrence.
                        oAOccRoom.Quantity = Library_XSharp.Functions.FromDBToInt(queryRooms.FieldGetByName("quantity"));
                        oAOccRoom.QuantityOption = Library_XSharp.Functions.FromDBToInt(queryRooms.FieldGetByName("quantity_option"));
                        oAOccRoom.Owner = Library_XSharp.Functions.FromDBToString(queryRooms.FieldGetByName("owner"));

                        // The room line is attached to the accumulated line, which now holds that
                        // room's quantities.
                        oAOcc.AddRoomOccurrence(oAOccRoom);

                        queryRooms.Skip(1);
                    }

                    // An offered article that is an alternative to another is looked up among the
                    // lines already collected.
                    if (!XSharp.RT.Functions.Empty(oOfferedArticle.AlternativeToId))
                    { // has alternative_to
                        uint i, nLen;
                        nLen = XSharp.RT.Functions.ALen(occurrences);
                        // The loop is 1-based up to ALen and indexes the array with i-1: with
                        // three collected lines, i runs from 1 to 3 over indexes 0 to 2. Only
                        // lines added earlier, that is earlier in sort order, are searched.
                        for (i = 1; i <= nLen; i += 1)
                        {
                            if (((OfferedArticle)__Usual.ToObject(XSharp.RT.Functions.IVarGet((object)occurrences[(int)i - 1], "Item"))).ID == oOfferedArticle.AlternativeToId)
                            {
                                ((AgreementOccurrenceAccumulatedToInclude)__Usual.ToObject(occurrences[(int)i - 1])).AppendAlternative(oAOcc);
                                // A matched alternative hangs under its target and is marked not
                                // included; the break stops at the first match. It is still
                                // appended to the list below.
                                oAOcc.Include = false;
                                break;
                            }
                        }
                    }

                    // Every line, alternative or not, ends up in the returned array.
                    XSharp.RT.Functions.AAdd(occurrences, oAOcc);
                    query.Skip(1);
                };

                // Both result sets are closed before returning.
                queryRooms.Close();
                query.Close();
                return occurrences;
            }
        }

        public virtual Offer Offer
        {
            get
            {
                return this.oOffer;
            }
            set
            {
                // Setting the offer also replaces the supplier with the offer's supplier;
                // nSupplierId keeps its old value.
                this.oSupplier = value.Supplier;
                this.oOffer = value;
            }
        }

        public virtual __Float OrderValue
        {
            get
            {
                LoadValues(false);
                return this.nValueOrder;
            }
        }

        public override string ParentStrId
        {
            get
            {
                // A parent id of 7 gives "Tender7".
                return "Tender" + XSharp.RT.Functions.AsString((__Usual)this.nParentID);
            }
        }

        public override string StrId
        {
            get
            {
                // An id of 42 gives "Agreement42".
                return "Agreement" + XSharp.RT.Functions.AsString((__Usual)this.nID);
            }
        }

        public virtual __Float SumOption
        {
            get
            {
                MakeValid();
                return this.nSumOption;
            }
            set
            {
                __Float nTemp = value;
                if (nTemp != this.nSumOption)
                {
                    this.nSumOption = nTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public virtual __Float SumOrderValue
        {
            get
            {
                // Both operands call LoadValues(false), so only the first one can run the queries.
                // An order value of 1200 plus an addition order value of 300 gives 1500.
                return this.OrderValue + this.AdditionOrderValue;
            }
        }

        public virtual __Float SumPurchase
        {
            get
            {
                MakeValid();
                return this.nSumPurchase;
            }
            set
            {
                __Float nTemp = value;
                if (nTemp != this.nSumPurchase)
                {
                    this.nSumPurchase = nTemp;
                    this.lHasChanged = true;
                }
            }
        }

        public virtual __Float SumValue
        {
            get
            {
                LoadValues(false);
                return this.nSumValue;
            }
        }

        public virtual Supplier Supplier
        {
            get
            {
                return this.oSupplier;
            }
            set
            {
                this.oSupplier = value;
            }
        }

        public virtual int SupplierId
        {
            get
            {
                return this.nSupplierId;
            }
        }

        public virtual string SupplierName
        {
            get
            {
                // An empty supplier yields an empty string instead of reading Name.
                if (!XSharp.RT.Functions.Empty((object)oSupplier))
                {
                    return this.oSupplier.Name;
                }
                else
                {
                    return "";
                }
            }
        }

        public virtual Tender Tender
        {
            get
            {
                // Casts the parent, so the parent of an agreement has to be a Tender.
                return (Tender)(this.oParent);
            }
        }

        public virtual int TenderId
        {
            get
            {
                return this.nParentID;
            }
        }

        public override int TreeImageIndex
        {
            get
            {
                return 6;
            }
        }

        public override string TypeText
        {
            get
            {
                return Language.GetLang("LANG_AGREEMENT");
            }
        }

        public virtual __Float Value
        {
            get
            {
                LoadValues(false);
                return this.nValue;
            }
        }

        public virtual __Float ValueOption
        {
            get
            {
                LoadValues(false);
                return this.nValueOption;
            }
        }

        public virtual bool ValuesLoaded
        {
            set
            {
                // Setter only: assigning false makes the next value property rerun the LoadValues
                // queries. Assigning true keeps whatever totals are currently held.
                this.lValuesLoaded = value;
            }
        }

        #endregion

        #region OwnMethods

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public override __Array GetFiles(params __Usual[] args)
        {
            // Collects one AgreementFile per mapped file row.
            var files = new __Array(new __Usual[] { });
            AgreementFile oAgreementFile;

            FileServiceManager fm = this.oProject.FileServiceManager;

            // Files are linked through agreement_file_map, with uploader details joined from users
            // by username, and sorted by document_name.
            SQLQuery query = new SQLQuery("SELECT * FROM agreement_file JOIN agreement_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE agreement_id = ? ORDER BY document_name", new __Array(new __Usual[] { this.nID }), false);

            if (!query.Success)
            {
                query.Close();
                // Failure returns null, unlike the empty arrays returned by the occurrence
                // properties.
                return null;
            }

            while (!query.EOF)
            {
                oAgreementFile = new AgreementFile(query.FieldGetByName("fileid"), this, oProject);
                oAgreementFile.Load(query);
                // Each file gets the project's FileServiceManager.
                oAgreementFile.FileServiceManager = fm;
                XSharp.RT.Functions.AAdd(files, oAgreementFile);

                query.Skip(1);
            }

            query.Close();

            return files;
        }

        public override bool Load(SQLQuery oQuery)
        {
            // The passed query is replaced, so Load always reads the agreement row itself by
            // tender id and agreement id, and the argument's contents are not used.
            oQuery = new SQLQuery("SELECT * FROM agreement WHERE tender_id = ? AND agreement_id = ?", new __Array(new __Usual[] { this.nParentID, this.nID }));

            // A missing row or a failed query returns false and leaves the fields as they were.
            if (!oQuery.Success || oQuery.EOF)
            {
                oQuery.Close();
                return false;
            }

            this.cNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no"));
            this.lLocked = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("locked"));
            this.dAgreementDate = Library_XSharp.Functions.FromDBToDate(oQuery.FieldGetByName("agreement_date"));
            this.lDirectPurchase = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("direct_purchase"));
            this.cComment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("comment"));
            this.nSumPurchase = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("sum_purchase"));
            this.nSumOption = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("sum_option"));

            // Creation and change timestamps are stored as formatted strings next to the user
            // names.
            this.cCreated = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("created"));
            this.cCreatedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("created_by"));
            this.cChanged = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("last_changed"));
            this.cChangedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("last_changed_by"));

            oQuery.Close();

            // A successful load marks the object as filled and unchanged, and clears the totals
            // cache so the next value property queries again.
            this.lIsEmpty = false;
            this.lHasChanged = false;

            this.lValuesLoaded = false;
            return true;
        }

        public virtual bool LoadValues(bool lForceReload)
        {

            // Cached totals are reused unless a reload is forced.
            if (this.lValuesLoaded && !lForceReload)
            {
                return true;
            }

            // The flag is set before the queries run. If one of them fails, later calls return
            // true without retrying until lForceReload is passed or ValuesLoaded is set to false.
            // Totals not yet read keep their previous values.
            this.lValuesLoaded = true;

            // Each agreement occurrence is priced in base currency and multiplied by its
            // quantities. A base-currency price of 100 with quantity 3 and option quantity 2 gives
            // sum_quantity 300, sum_option 200 and sum_tot 500.
            SQLQuery query = new SQLQuery(
                "SELECT sum(value_to_base_currency(oa.price, oa.currency)*ao.quantity) AS sum_quantity, " +
                " sum(value_to_base_currency(oa.price, oa.currency)*ao.quantity_option) AS sum_option, " +
                " sum(value_to_base_currency(oa.price, oa.currency)*(ao.quantity+ao.quantity_option)) AS sum_tot" +
                " FROM agreement_occurrence ao, offered_article oa" +
                " WHERE (ao.offered_article_id=oa.offered_article_id AND " +
                " ao.tender_id=oa.tender_id) " +
                " AND agreement_id=? AND ao.tender_id=? ",
                new __Array(new __Usual[] { this.nID, this.TenderId })
            );

            if (!query.Success)
            {
                query.Close();
                return false;
            }

            this.nValue = Library_XSharp.Functions.FromDBToFloat(query.FieldGetByName("sum_quantity"));
            this.nValueOption = Library_XSharp.Functions.FromDBToFloat(query.FieldGetByName("sum_option"));
            this.nSumValue = Library_XSharp.Functions.FromDBToFloat(query.FieldGetByName("sum_tot"));
            query.Close();


            // Ordered value: order_occurrence rows are joined to their agreement occurrence and
            // offered article on the shared occurrence and tender keys, then priced the same way.
            query = new SQLQuery(
                "SELECT sum(value_to_base_currency(oa.price, oa.currency)*oo.quantity) AS sum_quantity" +
                " FROM order_occurrence oo" +
                " JOIN agreement_occurrence ao USING (occurrence_id, tender_id)" +
                " JOIN offered_article oa USING (offered_article_id, tender_id) " +
                " WHERE oo.agreement_id=? AND tender_id=? ",
                new __Array(new __Usual[] { this.nID, this.TenderId })
            );

            if (!query.Success)
            {
                query.Close();
                return false;
            }

            this.nValueOrder = Library_XSharp.Functions.FromDBToFloat(query.FieldGetByName("sum_quantity"));
            query.Close();

            // The addition order value reads addition_order_occurrence directly by agreement id
            // and joins offered_article on offered_article_id and tender_id.
            query = new SQLQuery(
                "SELECT sum(value_to_base_currency(oa.price, oa.currency)*aoo.quantity) AS sum_quantity" +
                " FROM addition_order_occurrence aoo" +
                " JOIN offered_article oa USING (offered_article_id, tender_id) " +
                " WHERE agreement_id=? AND tender_id=? ",
                new __Array(new __Usual[] { this.nID, this.TenderId })
            );

            if (!query.Success)
            {
                query.Close();
                return false;
            }

            this.nValueAdditionOrder = Library_XSharp.Functions.FromDBToFloat(query.FieldGetByName("sum_quantity"));
            query.Close();

            // Returns true only after all three queries succeed.
            return true;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public override FileRecord NewFile(params __Usual[] args)
        {
            FileServiceManager fm = this.oProject.FileServiceManager;
            // An id of 0 creates a new file record; it is not added to any list here.
            AgreementFile oFile = new AgreementFile(0, this, oProject);
            oFile.FileServiceManager = fm;
            return oFile;
        }

        public override bool Save()
        {
            SQLQuery query;

            // The branches are exclusive and checked in this order, so a new object is inserted
            // even if it is also flagged as deleted or changed.
            if (lNew)
            {
                // One round trip fetches both the next agreement id from the sequence and the
                // agreement number that create_agreement_no builds for the tender.
                query = new SQLQuery("SELECT nextval(?), create_agreement_no(?)",
                                     new __Array(new __Usual[] { "agreement_agreement_id_seq", this.nParentID }));

                if (!query.Success)
                {
                    query.Close();
                    return false;
                }

                nID = Library_XSharp.Functions.FromDBToInt(query.FieldGet(1));
                // The generated number replaces any number set through No before saving.
                this.cNo = Library_XSharp.Functions.FromDBToString(query.FieldGet(2));
                query.Close();

                // The insert writes only id, tender, supplier, name and number. lHasChanged is not
                // cleared here, so if it was set, a later Save writes the date, comment, lock,
                // direct purchase and sums through the UPDATE branch.
                query = new SQLQuery("INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (?,?,?,?,?)",
                                     new __Array(new __Usual[] { nID, this.nParentID, this.nSupplierId, this.cName, this.cNo }));

                if (query.Success)
                {
                    this.lNew = false;
                    query.Close();
                    /* lock tender */
                    this.Tender.Locked = true;
                    // Creating an agreement locks the parent tender and saves it; the result of
                    // that save does not affect the return value.
                    this.Tender.Save();
                    return true;
                }
                else
                {
                    query.Close();
                    return false;
                }
            }
            else if (this.lDeleted)
            {
                // Deletes by both agreement id and tender id.
                query = new SQLQuery("DELETE FROM agreement WHERE agreement_id=? AND tender_id=?",
                                     new __Array(new __Usual[] { this.nID, this.nParentID }));

                if (query.Success)
                {
                    query.Close();
                    return true;
                }
                else
                {
                    query.Close();
                    return false;
                }
            }
            else if (this.lHasChanged)
            {
                // The parameter order follows the placeholders in qstr: eight SET values, then
                // tender id and agreement id for the WHERE clause.
                __Array pars = new __Array(new __Usual[] { this.cName, this.cNo, this.lLocked, this.dAgreementDate, this.lDirectPurchase, this.cComment, this.nSumPurchase, this.nSumOption, this.oParent.ID, this.ID });

                String qstr = "UPDATE agreement SET name=?, no=?, locked=?, agreement_date=?, direct_purchase=?, comment=?, sum_purchase=?, sum_option=?, last_changed=now(), last_changed_by=_current_user() WHERE tender_id = ? AND agreement_id = ?";

                // code has one boolean for each entry of pars, in the same order, so the two
                // arrays must change together.
                __Array code = new __Array(new __Usual[] { true, true, false, true, false, true, true, true, false, false });

                 query = new SQLQuery(qstr, pars, code);

                if (!query.Success) {
                    query.Close();
                    return false;
                }

                query.Close();

                // The flag is cleared only after a successful update, so a failed update leaves
                // the object marked as changed.
                this.lHasChanged = false;
            }

            // Also reached when the object is not new, deleted or changed, in which case no query
            // runs.
            return true;
        }
        #endregion
    }
}
