/*
 * Models one tender in a project's tree and keeps its row in the tender table in step with the
 * object. Load reads the text and budget fields, and Save writes them back; the setters mark a
 * change only when the value really differs. LoadValues sums the money figures in the database and
 * caches them until a forced reload or a new Load, and the balance and percentage properties
 * combine those sums. Other getters run their own queries on demand to build announcements, files,
 * priorities and occurrence lists, which RoomFilter, SubGroupFilter and the owner restriction can
 * narrow. Agreements added as children are linked to the matching offer already in the child list.
 */
#pragma warning disable 1591

namespace Torvoza.Galtenix.Classes
{
    using global::System;
    using XSharp;
    using Torvoza.Galtenix.Library;
    using Languages;
    using static XSharp.RT.Functions;
    using static XSharp.Core.Functions;
    using static Library_XSharp.Functions;
    using Functions = Library_XSharp.Functions;

    /// <summary>
    /// Id, name, parent id, project, the change flags and the child list are used here but not
    /// declared, so they come from LevelItem; the fields below hold only what is specific to a
    /// tender.
    /// </summary>
    public class Tender : LevelItem
    {
        /// <summary>
        /// Cached list of two-element {priority, type} arrays, filled lazily by the Priorities
        /// getter and patched in place by its setter.
        /// </summary>
        protected __Array aPriorities;
        protected string cNo;
        protected Boolean lLocked;
        protected string cProgressComment;
        protected string cConclusion;
        protected string cNote;
        /// <summary>
        /// Budget amounts read by Load and written by Save; the balance properties subtract agreed
        /// or tendered sums from them.
        /// </summary>
        protected __Float nBudgetPrice;
        protected __Float nBudgetPriceOption;
        /// <summary>
        /// From here to nAdditionOrderValue the fields hold the database sums set by LoadValues,
        /// and they carry no loaded figures until it has run.
        /// </summary>
        protected __Float nValue;
        protected __Float nValueOption;
        protected __Float nAgreementValue;
        protected __Float nAgreementValueOption;
        protected __Float nAgreementValueBudget;
        protected __Float nAgreementValueOptionBudget;
        protected __Float nSumAgreementCostValue;
        protected __Float nSumAgreementCostValueOption;
        protected __Float nOrderValue;
        protected __Float nOrderValueBudget;
        protected __Float nAdditionOrderValue;
        /// <summary>
        /// Cache flag for LoadValues: true means the sums above are current. Load clears it, and
        /// callers can clear it through the ValuesLoaded setter to force a requery.
        /// </summary>
        protected Boolean lValuesLoaded;
        /// <summary>
        /// Owner filter read only by OccurrencesToPurchase. Empty means no filter, and the
        /// localised "not set" text selects rows whose owner is NULL. Save does not write it.
        /// </summary>
        protected string cRestrictToOwner;
        /// <summary>
        /// Optional room search whose FROM and WHERE fragments and their parameters are spliced
        /// into the room query of OccurrencesToPurchase.
        /// </summary>
        public SearchViewWindowResult RoomFilter;
        /// <summary>
        /// Optional subgroup. When it is set, both occurrence lists keep only articles whose
        /// tender_id equals the subgroup's ID, and Label and StateImageIndex show that a filter is
        /// active.
        /// </summary>
        public TenderGroup SubGroupFilter;

        /// <summary>
        /// A tender: id, name, the tender group it lies in, project and tender number (Clipper
        /// arguments; the number may be left out). Id 0 makes a new one.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "nId", "cName", "nParentId", "oProject", "cNo" })]
        public Tender(params __Usual[] args)
            : base(Library_XSharp.Functions.FromDBToInt(ArgAt(args, 0)), Library_XSharp.Functions.FromDBToString(ArgAt(args, 1)), (Project)__Usual.ToObject(ArgAt(args, 3)))
        {
            // The base constructor already took arguments 0, 1 and 3 (id, name, project). Here the
            // parent group id (argument 2) and the number (argument 4) are converted with the same
            // FromDB helpers used for database values.
            this.nParentID = Library_XSharp.Functions.FromDBToInt(ArgAt(args, 2));
            this.cNo = Library_XSharp.Functions.FromDBToString(ArgAt(args, 4));
            // The text fields start as empty strings rather than null, so the setters' StrEquals
            // checks and Save's UPDATE parameters work with strings from the start.
            cProgressComment = "";
            cConclusion = "";
            cNote = "";
            cRestrictToOwner = "";
        }

        /// <summary>
        /// Reads an optional Clipper argument. A null array or an index past its end yields NIL
        /// instead of throwing, so callers may pass fewer than five arguments.
        /// </summary>
        private static __Usual ArgAt(__Usual[] args, int nIndex)
        {
            return args != null && args.Length > nIndex ? args[nIndex] : __Usual._NIL;
        }
        public virtual __Float AdditionOrderValue
        {
            get
            {
                {
                    // LoadValues(false) returns at once once the sums are cached, so only the
                    // first read of any aggregate property runs the two queries.
                    LoadValues(false);
                    return nAdditionOrderValue;
                }
            }

        }
        public virtual __Float AgreementCostAgreementBudgetBalance
        {
            get
            {
                {
                    // Reads the fields directly, without LoadValues or MakeValid, so it needs both
                    // the record and the sums loaded by earlier calls. Example: budget 100000
                    // minus agreement sum_purchase 80000 gives 20000 left.
                    return nBudgetPrice - nSumAgreementCostValue;
                }
            }

        }
        public virtual __Float AgreementCostAgreementBudgetBalanceOption
        {
            get
            {
                {
                    // The same calculation for the option part, also without loading: budget
                    // option 20000 minus agreed sum_option 15000 gives 5000.
                    return nBudgetPriceOption - nSumAgreementCostValueOption;
                }
            }

        }
        public virtual __Float AgreementCostAgreementBudgetBalanceSum
        {
            get
            {
                {
                    // Combines main and option budgets against both agreement sums. Example:
                    // (100000 + 20000) - (80000 + 15000) = 25000.
                    return (nBudgetPrice + nBudgetPriceOption) - (nSumAgreementCostValue + nSumAgreementCostValueOption);
                }
            }

        }
        public virtual __Float AgreementValue
        {
            get
            {
                {
                    LoadValues(false);
                    return nAgreementValue;
                }
            }

        }
        public virtual __Float AgreementValueBalance
        {
            get
            {
                {
                    LoadValues(false);
                    // Agreed quantities priced at tender prices, minus the same quantities at
                    // offered prices converted to base currency. Example: 28000 - 30000 = -2000,
                    // negative when agreements came in above the tender prices.
                    return nAgreementValueBudget - nAgreementValue;
                }
            }

        }
        public virtual __Float AgreementValueBudget
        {
            get
            {
                {
                    LoadValues(false);
                    // Agreed quantities priced at the tender article price of the offered article,
                    // i.e. the budgeted cost of what has been agreed.
                    return nAgreementValueBudget;
                }
            }

        }
        public virtual __Float AgreementValueOption
        {
            get
            {
                {
                    LoadValues(false);
                    // Agreed option quantities at offered prices converted to base currency.
                    return nAgreementValueOption;
                }
            }

        }
        public virtual __Float AgreementValueOptionBalance
        {
            get
            {
                {
                    LoadValues(false);
                    // The option counterpart of AgreementValueBalance: budget-priced agreed
                    // options minus their converted offered price.
                    return nAgreementValueOptionBudget - nAgreementValueOption;
                }
            }

        }
        public virtual __Float AgreementValueOptionBudget
        {
            get
            {
                {
                    LoadValues(false);
                    return nAgreementValueOptionBudget;
                }
            }

        }
        public virtual __Float AgreementValueRestAgreementBudgetBalance
        {
            get
            {
                {
                    // Budget minus a forecast: actual agreement value plus the part of the tender
                    // value not yet agreed, at tender prices. Example: 50000 - (30000 + (40000 -
                    // 28000)) = 8000. Fields are read directly, so the sums must already be
                    // loaded.
                    return nBudgetPrice - (this.nAgreementValue + (this.nValue - this.nAgreementValueBudget));
                }
            }

        }
        public virtual __Float AgreementValueRestAgreementBudgetBalanceOption
        {
            get
            {
                {
                    // The option version of the forecast above, built from the option fields with
                    // the same formula.
                    return nBudgetPriceOption - (this.nAgreementValueOption + (this.nValueOption - this.nAgreementValueOptionBudget));
                }
            }

        }
        public virtual __Float AgreementValueRestAgreementBudgetBalanceSum
        {
            get
            {
                {
                    // Adds the main and option forecasts; each is computed from cached fields, so
                    // nothing is loaded here.
                    return this.AgreementValueRestAgreementBudgetBalance + this.AgreementValueRestAgreementBudgetBalanceOption;
                }
            }

        }
        public virtual __Array Announcements
        {
            get
            {
                {
                    SQLQuery oQuery;
                    __Array aAnnouncements;
                    TenderAnnouncement oAnnouncement;
                    aAnnouncements = new __Array();
                    // Binds this tender's id and sorts by announcement date, so the array comes
                    // back in date order.
                    oQuery = new SQLQuery("SELECT * FROM tender_announcement WHERE tender_id=? ORDER BY announcement_date", new __Array(new __Usual[] { nID }));
                    // On a failed query this getter returns an empty array, not null, so callers
                    // can always take ALen of the result.
                    if (!oQuery.Success)
                    {
                        oQuery.Close();
                        return aAnnouncements;
                    }
                    while (!oQuery.EOF)
                    {
                        // Each row becomes a new TenderAnnouncement built from its id, tender id
                        // and this project, with announcer, reference and date copied from the
                        // row.
                        oAnnouncement = new TenderAnnouncement(oQuery.FieldGetByName("announcement_id"), oQuery.FieldGetByName("tender_id"), oProject);
                        oAnnouncement.Announcer = Functions.FromDBToString(oQuery.FieldGetByName("announcer"));
                        oAnnouncement.Reference = Functions.FromDBToString(oQuery.FieldGetByName("reference"));
                        oAnnouncement.AnnouncementDate = Functions.FromDBToDate(oQuery.FieldGetByName("announcement_date"));
                        AAdd(aAnnouncements, oAnnouncement);
                        oQuery.Skip(1);
                    }
                    oQuery.Close();
                    return aAnnouncements;
                }

            }
        }
        public override string ChildType
        {
            get
            {
                {
                    // Localised caption for the kind of child this node holds (offers).
                    return Language.GetLang("LANG_OFFER");
                }

            }
        }
        public override __Array ContextMenuAIDs
        {
            get
            {
                {
                    // Each menu entry is a three-element array of a numeric id, a caption and
                    // true. The last two entries have NIL as caption.
                    return new __Array(new __Usual[] {
                        new __Array(new __Usual[] {
                            1158,
                            Language.GetLang("LANG_ADD_OFFER"),
                            true
                        }),
                        new __Array(new __Usual[] {
                            1142,
                            Language.GetLang("LANG_LOG"),
                            true
                        }),
                        new __Array(new __Usual[] {
                            1140,
                            __Usual._NIL,
                            true
                        }),
                        new __Array(new __Usual[] {
                            1159,
                            __Usual._NIL,
                            true
                        })
                    });
                }

            }
        }
        public override LevelItemFactory Factory
        {
            get
            {
                {
                    // A new factory is returned on every read; nothing is cached.
                    return new TenderLevelItemFactory();
                }

            }
        }
        public override string Label
        {
            get
            {
                {
                    // With a subgroup filter the label adds the filter and the subgroup number,
                    // e.g. "12 - Doors (Filter: Subgroup 3)" in English; otherwise it is just "12
                    // - Doors".
                    if (!Empty(SubGroupFilter))
                    {
                        return cNo + " - " + cName + " (" + Language.GetLang("LANG_FILTER") + ": " + Language.GetLang("LANG_SUBGROUP") + " " + SubGroupFilter.No + ")";
                    }
                    return cNo + " - " + cName;
                }

            }
        }
        public virtual Boolean Locked
        {
            get
            {
                {
                    // MakeValid is called before the field is read, as in the other record-field
                    // getters here.
                    MakeValid();
                    return lLocked;
                }

            }
            set
            {
                {
                    Boolean l;
                    l = value;
                    // lHasChanged is set only when the value differs, so assigning the same value
                    // does not make Save issue an UPDATE.
                    if (l != lLocked)
                    {
                        lLocked = l;
                        lHasChanged = true;
                    }
                }
            }
        }
        public virtual string No
        {
            get
            {
                {
                    // Unlike most record-field getters, No returns cNo without calling MakeValid.
                    return cNo;
                }

            }
            set
            {
                {
                    string c;
                    c = value;
                    // StrEquals decides equality; only a value it reports as different marks the
                    // tender changed.
                    if (!StrEquals(c, cNo))
                    {
                        cNo = c;
                        lHasChanged = true;
                    }
                }
            }
        }
        public virtual string Note
        {
            get
            {
                {
                    MakeValid();
                    return cNote;
                }

            }
            set
            {
                {
                    string c;
                    c = value;
                    // Same change detection as the other text setters: a new value marks the
                    // object for Save's UPDATE.
                    if (!StrEquals(c, cNote))
                    {
                        cNote = c;
                        lHasChanged = true;
                    }
                }
            }
        }
        public override __Array Occurrences
        {
            get
            {
                {
                    SQLQuery oQuery;
                    TenderOccurrenceAccumulated oOccurrenceAccumulated;
                    __Array aRooms = new __Array();
                    String cSQL = "";
                    TenderArticle oArticle;
                    // Aggregates purchase_occurrence('tender', id, project number) per article.
                    // The LEFT JOIN on distinct offered articles keeps articles without offers
                    // (oa_count 0), and each count(...) column tells how many rows have a non-null
                    // value in that quantity column.
                    cSQL = "SELECT a.article_id, a.article_func_no, a.bim_id, sum(tender_quantity) AS quantity, " + "sum(tender_quantity_option) AS quantity_option,  ta.price AS ta_price, ta.name AS ta_name, ta.lifetime, " + "ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion " + ", count(oa.article_id) AS oa_count, count(addition_order_quantity) as aoocc_count, count(ordered_quantity) as oocc_count, " + "count(agreement_quantity) as aoc_count, count(tender_quantity) as toc_count " + " , sum(ps.order_count) as order_count, sum(ps.consignation_count) as consignation_count, count(received_quantity) as received_quantity " + "FROM purchase_occurrence('tender',?,?) ps " + " LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) as oa ON (ps.article_id=oa.article_id AND oa.tender_id=ps.tender_id) " + " , article a, tender_article ta " + " WHERE a.article_id=ps.article_id AND ps.article_id = ta.article_id AND ps.tender_id = ta.tender_id ";
                    // The parameters follow the order of the placeholders: tender id, then project
                    // number for the two function arguments.
                    __Array qPa = new __Array(new __Usual[] {
                        nID,
                        oProject.Number
                    });
                    // The subgroup condition goes into the WHERE clause before GROUP BY, with its
                    // id appended as the third parameter.
                    if (!Empty(this.SubGroupFilter))
                    {
                        cSQL += " AND a.article_id IN (SELECT article_id FROM article WHERE tender_id=?) ";
                        AAdd(qPa, SubGroupFilter.ID);
                    }
                    oQuery = new SQLQuery(cSQL + " GROUP BY a.article_id, a.article_func_no, a.bim_id, " + " ta.price, ta.name, ta.lifetime, ta.lifetime_comment, ta.note, ta.progress_comment, ta.conclusion " + " ORDER BY a.article_func_no", qPa);
                    // On failure an empty array is returned, matching Announcements.
                    if (!oQuery.Success)
                    {
                        oQuery.Close();
                        return aRooms;
                    }
                    while (!oQuery.EOF)
                    {

                        // Each grouped row feeds both a TenderArticle and a
                        // TenderOccurrenceAccumulated, and both are loaded from the same current
                        // row before the cursor moves on.
                        oArticle = new TenderArticle(oProject, oQuery, this, false);
                        oArticle.LoadPartly(oQuery);
                        oOccurrenceAccumulated = new TenderOccurrenceAccumulated(oArticle, this, oProject);
                        oOccurrenceAccumulated.Project = oProject;
                        oOccurrenceAccumulated.Load(oQuery);
                        AAdd(aRooms, oOccurrenceAccumulated);
                        oQuery.Skip(1);
                    }
                    oQuery.Close();
                    return aRooms;
                }

            }
        }
        public virtual __Array OccurrencesToPurchase
        {
            get
            {
                {
                    SQLQuery oQuery;
                    SQLQuery oQueryRoom;
                    TenderOccurrenceForPurchaseAccumulated oROA;
                    TenderOccurrenceForPurchase oRCA;
                    Room oRoom;
                    Article oArticle;
                    String cSQL = "";
                    __Array aRooms = new __Array();
                    __Array qPa;
                    Int32 nOccInArticleCount;

                    // First query: one row per article with quantities summed over
                    // get_occurrences_to_purchase for this tender, sorted by article number.
                    cSQL = "SELECT a.article_id, a.article_func_no, a.name, a.bim_id, a.budget_group, a.responsibility, a.price, " + "sum(toc.quantity) AS quantity, sum(toc.quantity_option) AS quantity_option " + "FROM get_occurrences_to_purchase(?) toc, article a " + "WHERE a.article_id=toc.article_id ";
                    qPa = new __Array(new __Usual[] {
                        nID
                    });
                    if (!Empty(cRestrictToOwner))
                    {
                        // The localised "not set" text is a sentinel that becomes an IS NULL test
                        // instead of a bound owner value.
                        if (cRestrictToOwner == Language.GetLang("LANG_NOT_SET"))
                        {
                            cSQL += " AND toc.owner IS NULL ";
                        }
                        else
                        {
                            cSQL += " AND toc.owner = ? ";
                            AAdd(qPa, cRestrictToOwner);
                        }
                    }
                    if (!Empty(this.SubGroupFilter))
                    {
                        cSQL += " AND a.article_id IN (SELECT article_id FROM article WHERE tender_id=?) ";
                        AAdd(qPa, SubGroupFilter.ID);
                    }
                    cSQL += " GROUP BY a.article_id, a.article_func_no, a.name, a.price, a.bim_id, a.budget_group, a.responsibility ORDER BY a.article_func_no ";
                    oQuery = new SQLQuery(cSQL, qPa);
                    // This getter returns null on failure, not an empty array, so callers must
                    // check for null.
                    if (!oQuery.Success)
                    {
                        oQuery.Close();
                        return null;
                    }

                    // Second query: one row per room occurrence from the same function, joined to
                    // room and article. The column list adds a constant occurrence_id of 0 and the
                    // owner.
                    cSQL = "SELECT r.id, r.room_func_no, r.arcitect_no, r.name, t.quantity, t.quantity_option, t.quantity_id, t.article_id, t.room_id, 0 as occurrence_id, owner " + "FROM get_occurrences_to_purchase(?) t " + "JOIN room r ON t.room_id = r.id " + "JOIN article a USING (article_id) ";
                    qPa = new __Array(new __Usual[] {
                        nID
                    });
                    // The room filter's FROM parts go right after the joins, so their parameters
                    // are merged directly after the tender id to match placeholder order.
                    if (!Empty(this.RoomFilter))
                    {
                        cSQL += RoomFilter.FromPart + RoomFilter.LeftFromPart;
                        qPa = ArrayMerge(qPa, ArrayMerge(RoomFilter.FromParams, RoomFilter.LeftFromParams));
                    }
                    // Conditions are added in a fixed order (owner, room, subgroup). Whichever
                    // comes first opens WHERE and the later ones use AND, and each parameter is
                    // appended in that same order.
                    if (!Empty(cRestrictToOwner))
                    {
                        if (cRestrictToOwner == Language.GetLang("LANG_NOT_SET"))
                        {
                            cSQL += " WHERE t.owner IS NULL ";
                        }
                        else
                        {
                            cSQL += " WHERE t.owner = ? ";
                            AAdd(qPa, cRestrictToOwner);
                        }
                    }
                    // The room filter's WHERE part opens the clause only when no owner condition
                    // came before it; its parameters follow the owner parameter.
                    if (!Empty(this.RoomFilter))
                    {
                        if (Empty(cRestrictToOwner))
                        {
                            cSQL += " WHERE " + RoomFilter.WherePart;
                        }
                        else
                        {
                            cSQL += " AND " + RoomFilter.WherePart;
                        }

                        qPa = ArrayMerge(qPa, RoomFilter.WhereParams);
                    }
                    if (!Empty(this.SubGroupFilter))
                    {
                        // The subgroup test uses WHERE only when neither earlier condition was
                        // added, and its id is always the last parameter.
                        if (Empty(cRestrictToOwner) && Empty(this.RoomFilter))
                        {
                            cSQL += " WHERE a.article_id IN (SELECT article_id FROM article WHERE tender_id=?) ";
                        }
                        else
                        {
                            cSQL += " AND a.article_id IN (SELECT article_id FROM article WHERE tender_id=?) ";
                        }
                        AAdd(qPa, SubGroupFilter.ID);
                    }
                    // Sorting by article number first keeps each article's room rows together and
                    // in the same article order as the first query, which the merge loop below
                    // relies on.
                    cSQL += " ORDER BY a.article_func_no, r.room_func_no";
                    oQueryRoom = new SQLQuery(cSQL, qPa, false);
                    if (!oQueryRoom.Success)
                    {
                        oQuery.Close();
                        oQueryRoom.Close();
                        return null;
                    }
                    // Walks both results together. For each article row it consumes the run of
                    // room rows with the same article_id. Example: articles A, B and room rows A,
                    // A, B give A two room occurrences and B one. The loop ends when either cursor
                    // reaches EOF.
                    while (!oQuery.EOF && !oQueryRoom.EOF)
                    {
                        // The article is created with the room row's article_id, but its number,
                        // name, BIM id, budget group, responsibility and price are taken from the
                        // article query's current row.
                        oArticle = new Article(oQueryRoom.FieldGetByName("article_id"), oProject, oQuery, false);
                        oArticle.ArticleNumber = Functions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
                        oArticle.Name = Functions.FromDBToString(oQuery.FieldGetByName("name"));
                        oArticle._BimID = Functions.FromDBToString(oQuery.FieldGetByName("bim_id"));
                        oArticle.BudgetGroup = Functions.FromDBToString(oQuery.FieldGetByName("budget_group"));
                        oArticle.Responsibility = Functions.FromDBToString(oQuery.FieldGetByName("responsibility"));
                        oArticle.Price = Functions.FromDBToFloat(oQuery.FieldGetByName("price"));
                        oROA = new TenderOccurrenceForPurchaseAccumulated(oArticle, this, oProject);
                        // Totals start at zero and are summed from the room rows below, not taken
                        // from the first query's quantity columns.
                        oROA.Quantity = 0;
                        oROA.QuantityOption = 0;
                        oROA.StatusIndex = 1;
                        nOccInArticleCount = 0;
                        // The inner loop stops at EOF or at the first room row whose article_id
                        // differs from the current article row.
                        while (!oQueryRoom.EOF && oQueryRoom.FieldGetByName("article_id") == oQuery.FieldGetByName("article_id"))
                        {
                            nOccInArticleCount++;
                            oRoom = new Room(oQueryRoom.FieldGetByName("id"), oProject, oQueryRoom, false);
                            oRoom.Name = Functions.FromDBToString(oQueryRoom.FieldGetByName("name"));
                            oRoom.RoomFunctionNumber = Functions.FromDBToString(oQueryRoom.FieldGetByName("room_func_no"));
                            oRoom.ArcitectNumber = Functions.FromDBToString(oQueryRoom.FieldGetByName("arcitect_no"));
                            oRCA = new TenderOccurrenceForPurchase(oROA, oRoom, oProject, oQueryRoom);
                            oRCA.Quantity = Functions.FromDBToInt(oQueryRoom.FieldGetByName("quantity"));
                            oRCA.QuantityOption = Functions.FromDBToInt(oQueryRoom.FieldGetByName("quantity_option"));
                            // Each room's quantity and option quantity are added into the article
                            // totals. Example: rooms with 2 and 3 give the article a quantity of
                            // 5.
                            oROA.Quantity += Functions.FromDBToInt(oQueryRoom.FieldGetByName("quantity"));
                            oROA.QuantityOption += Functions.FromDBToInt(oQueryRoom.FieldGetByName("quantity_option"));
                            oRCA.Owner = Functions.FromDBToString(oQueryRoom.FieldGetByName("owner"));
                            oRCA.StatusIndex = 1;
                            oROA.AddRoomOccurrence(oRCA);
                            oQueryRoom.Skip(1);
                        }
                        // Only articles with at least one matching room row are returned, so an
                        // article whose rooms were all excluded by the room or owner filter drops
                        // out.
                        if (nOccInArticleCount > 0)
                        {
                            AAdd(aRooms, oROA);
                        }
                        oQuery.Skip(1);
                    }
                    oQuery.Close();
                    oQueryRoom.Close();
                    return aRooms;
                }

            }
        }
        public virtual __Float OrderValue
        {
            get
            {
                {
                    LoadValues(false);
                    return nOrderValue;
                }

            }
        }
        public virtual __Float OrderValueBalance
        {
            get
            {
                {
                    LoadValues(false);
                    return nOrderValueBudget - nOrderValue;
                }

            }
        }
        public virtual __Float OrderValueBudget
        {
            get
            {
                {
                    LoadValues(false);
                    return nOrderValueBudget;
                }

            }
        }
        public override string ParentStrId
        {
            get
            {
                {
                    // Must match the parent group's StrId format, e.g. parent id 7 gives
                    // "TenderGroup7".
                    return "TenderGroup" + AsString(nParentID);
                }

            }
        }
        public virtual string PercentBought
        {
            get
            {
                {
                    MakeValid();
                    // Agreed budget value as a percentage of the tender value. Example: 2500 /
                    // 10000 * 100 gives "25 %"; a zero tender value returns "-" instead of
                    // dividing.
                    if (nValue == 0)
                    {
                        return "-";
                    }
                    return AsString(nAgreementValueBudget / nValue * 100) + " %";
                }

            }
        }
        public virtual string PercentBoughtOption
        {
            get
            {
                {
                    MakeValid();
                    // Same for options; "-" when the option value is zero.
                    if (nValueOption == 0)
                    {
                        return "-";
                    }
                    return AsString(nAgreementValueOptionBudget / nValueOption * 100) + " %";
                }

            }
        }
        public virtual string PercentBoughtSum
        {
            get
            {
                {
                    MakeValid();
                    // Combined percentage. Example: (2500 + 500) / (10000 + 2000) * 100 = 25,
                    // giving "25 %"; "-" only when both values sum to zero.
                    if ((nValueOption + nValue) == 0)
                    {
                        return "-";
                    }
                    return AsString((nAgreementValueBudget + nAgreementValueOptionBudget) / (nValue + nValueOption) * 100) + " %";
                }

            }
        }
        public virtual __Array Priorities
        {
            get
            {
                // Loaded lazily. An empty array also counts as Empty, so a result with no rows is
                // queried again on the next read.
                if (Empty(aPriorities))
                {
                    // The RIGHT JOIN lists every priority in article_room_priority; the type
                    // column is filled only where this tender has a tender_priority row.
                    SQLQuery oQuery = new SQLQuery("SELECT a.priority, t.type FROM (SELECT priority, type FROM tender_priority WHERE tender_id=?) t " + "RIGHT JOIN article_room_priority a ON (t.priority=a.priority) ORDER BY priority", new __Array(new __Usual[] { nID }), false);
                    if (!oQuery.Success)
                    {
                        oQuery.Close();
                        // On failure null is returned and nothing is cached, so the next read
                        // tries again.
                        return null;
                    }
                    aPriorities = new __Array();
                    while (!oQuery.EOF)
                    {
                        // The priority is trimmed, and the type is stored as text whether or not a
                        // row exists.
                        AAdd(aPriorities, new __Array(new __Usual[] {
                            Trim(Functions.FromDBToString(oQuery.FieldGetByName("priority"))),
                            Functions.FromDBToString(oQuery.FieldGetByName("type"))
                        }));
                        oQuery.Skip(1);
                    }
                    oQuery.Close();
                }
                return aPriorities;
            }
            set
            {
                var aPriorityNew = value;
                SQLQuery oQuery = null;
                // Pairs entries by position with the cached list, so the new array must follow the
                // getter's order and be no longer than it. Each changed entry is written to the
                // database at once, not through Save, and lHasChanged is left untouched.
                for (int nI = (int) ALen(aPriorityNew), i = 1; i <= nI; i++)
                {
                    if (!StrEquals((string) ((__Array) aPriorities[i - 1])[1], (string) ((__Array) aPriorityNew[i - 1])[1]) || (Empty(((__Array) aPriorityNew[i - 1])[1]) && !Empty(((__Array) aPriorities[i - 1])[1])))
                    {
                        // Emptied type leads to DELETE, a type added where none was leads to
                        // INSERT, and a changed type leads to UPDATE. Then the cached entry takes
                        // the new type, so the next comparison runs against what was written.
                        if (Empty(((__Array) aPriorityNew[i - 1])[1]) && !Empty(((__Array) aPriorities[i - 1])[1]))
                        {
                            oQuery = new SQLQuery("DELETE FROM tender_priority WHERE tender_id=? AND priority=?", new __Array(new __Usual[] {
                                nID,
                                ((__Array) aPriorityNew[i - 1])[0]
                            }));
                        }
                        else if (!Empty(((__Array) aPriorityNew[i - 1])[1]) && Empty(((__Array) aPriorities[i - 1])[1]))
                        {
                            oQuery = new SQLQuery("INSERT INTO tender_priority (tender_id, priority, type) VALUES (?,?,?)", new __Array(new __Usual[] {
                                nID,
                                ((__Array) aPriorityNew[i - 1])[0],
                                ((__Array) aPriorityNew[i - 1])[1]
                            }));
                        }
                        else if (!Empty(((__Array) aPriorityNew[i - 1])[1]) && !Empty(((__Array) aPriorities[i - 1])[1]))
                        {
                            oQuery = new SQLQuery("UPDATE tender_priority SET type=? WHERE tender_id=? AND priority=?", new __Array(new __Usual[] {
                                ((__Array) aPriorityNew[i - 1])[1],
                                nID,
                                ((__Array) aPriorityNew[i - 1])[0]
                            }));
                        }
                        ((__Array) aPriorities[i - 1])[1] = ((__Array) aPriorityNew[i - 1])[1];
                        // The statement has already run when the SQLQuery was constructed, so it
                        // is only closed here.
                        if (!Empty(oQuery))
                        {
                            oQuery.Close();
                        }
                    }
                }
            }

        }
        public virtual string ProgressComment
        {
            get
            {
                {
                    MakeValid();
                    return cProgressComment;
                }

            }
            set
            {
                {
                    string c;
                    c = value;
                    if (!StrEquals(c, cProgressComment))
                    {
                        // Marks the tender changed only when StrEquals reports a difference.
                        cProgressComment = c;
                        lHasChanged = true;
                    }
                }
            }
        }
        public virtual string RestrictToOwner
        {
            get
            {
                {
                    return cRestrictToOwner;
                }

            }
            set
            {
                {
                    string oValue;
                    oValue = value;
                    // Stores the filter without marking a change, because it affects only queries,
                    // not the saved record.
                    cRestrictToOwner = oValue;
                }
            }
        }
        public override int StateImageIndex
        {
            get
            {
                {
                    // A different state image is shown while a subgroup filter narrows this
                    // tender.
                    if (!Empty(this.SubGroupFilter))
                    {
                        return 1;
                    }
                    return 0;
                }

            }
        }
        public override string StrId
        {
            get
            {
                {
                    // Tree identifier, e.g. id 17 gives "Tender17"; ParentStrId builds the
                    // parent's id the same way.
                    return "Tender" + AsString(nID);
                }

            }
        }
        public virtual __Float SumAgreementCostValue
        {
            get
            {
                {
                    LoadValues(false);
                    return nSumAgreementCostValue;
                }

            }
        }
        public virtual __Float SumAgreementCostValueOption
        {
            get
            {
                {
                    LoadValues(false);
                    return nSumAgreementCostValueOption;
                }

            }
        }
        public virtual __Float SumAgreementCostValues
        {
            get
            {
                {
                    // Goes through the properties, so this triggers LoadValues if the sums are not
                    // cached yet.
                    return SumAgreementCostValue + SumAgreementCostValueOption;
                }

            }
        }
        public virtual __Float SumAgreementValue
        {
            get
            {
                {
                    LoadValues(false);
                    return nAgreementValue + nAgreementValueOption;
                }

            }
        }
        public virtual __Float SumAgreementValueBalance
        {
            get
            {
                {
                    LoadValues(false);
                    // The sum of AgreementValueBalance and AgreementValueOptionBalance, each of
                    // which checks the cache itself.
                    return AgreementValueBalance + AgreementValueOptionBalance;
                }

            }
        }
        public virtual __Float SumAgreementValueBudget
        {
            get
            {
                {
                    LoadValues(false);
                    return nAgreementValueBudget + nAgreementValueOptionBudget;
                }

            }
        }
        public virtual __Float SumOrderValue
        {
            get
            {
                {
                    // Both getters call LoadValues, so the first one loads and the second uses the
                    // cache.
                    return OrderValue + AdditionOrderValue;
                }

            }
        }
        public virtual __Float SumValue
        {
            get
            {
                {
                    LoadValues(false);
                    return nValue + nValueOption;
                }

            }
        }
        public virtual __Float TenderAgreementBudgetBalance
        {
            get
            {
                {
                    // Budget minus tender value at tender prices, read directly from fields.
                    // Example: 100000 - 90000 = 10000.
                    return nBudgetPrice - nValue;
                }

            }
        }
        public virtual __Float TenderAgreementBudgetBalanceOption
        {
            get
            {
                {
                    // The option version, from fields already loaded.
                    return nBudgetPriceOption - nValueOption;
                }

            }
        }
        public virtual __Float TenderAgreementBudgetBalanceSum
        {
            get
            {
                {
                    // Combined: (100000 + 20000) - (90000 + 15000) = 15000.
                    return (nBudgetPrice + nBudgetPriceOption) - (nValue + nValueOption);
                }

            }
        }
        public override int TreeImageIndex
        {
            get
            {
                {
                    return 4;
                }

            }
        }
        public override string TypeText
        {
            get
            {
                {
                    return Language.GetLang("LANG_TENDER");
                }

            }
        }
        public virtual __Float Value
        {
            get
            {
                {
                    LoadValues(false);
                    return nValue;
                }

            }
        }
        public virtual __Float ValueOption
        {
            get
            {
                {
                    LoadValues(false);
                    return nValueOption;
                }

            }
        }
        public virtual Boolean ValuesLoaded
        {
            set
            {
                {
                    Boolean lFlag;
                    lFlag = value;
                    // Write-only switch for the cache flag; setting false makes the next aggregate
                    // getter requery through LoadValues.
                    lValuesLoaded = lFlag;
                }
            }
        }
        public virtual __Float BudgetPrice
        {
            get
            {
                {
                    MakeValid();
                    return nBudgetPrice;
                }

            }
            set
            {
                {
                    __Float nNewValue;
                    nNewValue = value;
                    // Changing the budget marks the tender for Save, whose UPDATE writes
                    // budget_price.
                    if (nNewValue != nBudgetPrice)
                    {
                        nBudgetPrice = nNewValue;
                        lHasChanged = true;
                    }
                }
            }
        }
        public virtual __Float BudgetPriceOption
        {
            get
            {
                {
                    MakeValid();
                    return nBudgetPriceOption;
                }

            }
            set
            {
                {
                    __Float nNewValue;
                    nNewValue = value;
                    // The option budget is tracked the same way and written as
                    // budget_price_option.
                    if (nNewValue != nBudgetPriceOption)
                    {
                        nBudgetPriceOption = nNewValue;
                        lHasChanged = true;
                    }
                }
            }
        }
        public virtual string Conclusion
        {
            get
            {
                {
                    MakeValid();
                    return cConclusion;
                }

            }
            set
            {
                {
                    string cNew;
                    cNew = value;
                    // A new conclusion marks the tender changed only when StrEquals reports a
                    // difference.
                    if (!StrEquals(cNew, cConclusion))
                    {
                        cConclusion = cNew;
                        lHasChanged = true;
                    }
                }
            }
        }
        public override LevelItem AppendChild(LevelItem oItem)
        {
            // The child is appended first; the offer lookup below only runs for agreements.
            base.AppendChild(oItem);
            if (IsInstanceOf(oItem, "Agreement"))
            {
                var oA = (Agreement) oItem;
                // check if the offer is already appended
                var nPosition = 0;
                // Finds the first child that is an Offer with the same tender id and supplier id
                // as the agreement. The loop stops as soon as nPosition is set, and the appended
                // agreement itself is skipped because it is not an Offer.
                for (var nI = 1; nI <= (int) ALen(this.aChildren) && nPosition == 0; nI++)
                {
                    if (__Usual.ToObject(this.aChildren[nI - 1]) is Offer oI && oI.TenderID == oA.TenderId && oI.SupplierID == oA.SupplierId)
                    {
                        nPosition = nI;
                    }
                }
                // The offer must already be in the child list when its agreement is appended,
                // otherwise no link is made.
                if (nPosition > 0)
                {
                    oA.Offer = (Offer) __Usual.ToObject(this.aChildren[nPosition - 1]);
                }
                else
                {
                    // When no offer matches, an error box is shown, but the agreement stays
                    // appended and is still returned.
                    new VO.ErrorBox(__Usual._NIL, "Tender:AppendChild() Unable to locate offer for agreement.").Show();
                }
            }
            return oItem;
        }
        public override __Array GetFiles(params __Usual[] argList)
        {
            __Array aFiles;
            SQLQuery oQuery;
            TenderFile oDocument;
            FileServiceManager oFileServiceManager = oProject.FileServiceManager;
            aFiles = new __Array();

            // Joins the file rows to this tender through tender_file_map and left-joins the
            // uploading user, sorted by document name; the arguments are not used.
            oQuery = new SQLQuery( "SELECT * " + "FROM tender_file " + "JOIN tender_file_map " + "USING (fileid) " + "LEFT JOIN users u ON (uploaded_by=u.username) " + "WHERE tender_id = ? " + "ORDER BY document_name", new __Array(new __Usual[] { nID }), false);
            if (!oQuery.Success)
            {
                oQuery.Close();
                // Returns null on failure, like OccurrencesToPurchase.
                return null;
            }
            while (!oQuery.EOF)
            {
                // Each file is loaded from its row and gets the project's FileServiceManager,
                // fetched once before the loop.
                oDocument = new TenderFile(oQuery.FieldGetByName("fileid"), this, oProject);
                oDocument.Load(oQuery);
                oDocument.FileServiceManager = oFileServiceManager;
                AAdd(aFiles, oDocument);
                oQuery.Skip(1);
            }
            oQuery.Close();
            return aFiles;
        }
        public virtual __Array GetSubgroups(params __Usual[] argList)
        {
            var aResult = new __Array();
            // With no parent an empty array is returned. Otherwise it collects the TenderGroup
            // siblings whose Type is 4.
            if (!Empty(oParent))
            {
                var aSiblings = oParent.Children;
                var lenSiblings = (int) ALen(aSiblings);
                for (var nI = 1; nI <= lenSiblings; nI++)
                {
                    if (IsInstanceOfUsual(aSiblings[nI - 1], "TenderGroup"))
                    {
                        var oSibling = (TenderGroup) __Usual.ToObject(aSiblings[nI - 1]);
                        if (oSibling.Type == 4)
                        {
                            AAdd(aResult, oSibling);
                        }
                    }
                }
            }
            return aResult;
        }
        public override Boolean Load(SQLQuery oQuery)
        {
            // The query argument is replaced by a fresh select on this tender's id, so the row is
            // always read again from the database.
            oQuery = new SQLQuery("SELECT * FROM tender WHERE tender_id = ?", new __Array(new __Usual[] { nID }));
            // No row or a failed query returns false and leaves the fields as they were.
            if (!oQuery.Success || oQuery.EOF)
            {
                oQuery.Close();
                return false;
            }
            // Clearing the flag makes the next aggregate getter rerun LoadValues against the
            // reloaded record.
            lValuesLoaded = false;
            cConclusion = Functions.FromDBToString(oQuery.FieldGetByName("conclusion"));
            cNote = Functions.FromDBToString(oQuery.FieldGetByName("note"));
            cProgressComment = Functions.FromDBToString(oQuery.FieldGetByName("progress_comment"));
            nBudgetPrice = Functions.FromDBToFloat(oQuery.FieldGetByName("budget_price"));
            nBudgetPriceOption = Functions.FromDBToFloat(oQuery.FieldGetByName("budget_price_option"));
            lLocked = Functions.FromDBToLogic(oQuery.FieldGetByName("locked"));
            cCreated = Functions.FromDBToString(oQuery.FieldGetByName("created"));
            cCreatedBy = Functions.FromDBToString(oQuery.FieldGetByName("created_by"));
            cChanged = Functions.FromDBToString(oQuery.FieldGetByName("last_changed"));
            cChangedBy = Functions.FromDBToString(oQuery.FieldGetByName("last_changed_by"));
            cNo = Functions.FromDBToString(oQuery.FieldGetByName("tender_no"));
            oQuery.Close();
            // After a successful read the object is marked as filled and unchanged, so Save will
            // not write it back unless a setter changes something.
            lIsEmpty = false;
            lHasChanged = false;
            return true;
        }
        public virtual Boolean LoadValues(Boolean lForceReload)
        {
            SQLQuery oQuery;
            String cSQL = "";
            // One aggregate row over every purchase_occurrence of this tender. Tender values use
            // tender_article prices; agreement, order and addition order values use offered prices
            // converted by value_to_base_currency; the budget variants price the same quantities
            // at the tender price of the offered article.
            cSQL = "SELECT sum(ta.price*oc.quantity) AS cost_tender,  " +
                   "sum(ta.price*oc.quantity_option) AS cost_option,   " +
                   "sum(value_to_base_currency(oa.price, oa.currency)*ao.quantity) AS sum_quantity_agreement, " +
                   "sum(value_to_base_currency(oa.price, oa.currency)*ao.quantity_option) AS sum_option_agreement, " +
                   "sum(oata.price * ao.quantity) AS sum_quantity_agreement_budget, " +
                   "sum(oata.price * ao.quantity_option) AS sum_option_agreement_budget, " +
                   "sum(value_to_base_currency(oa.price, oa.currency)*oo.quantity) AS sum_quantity_order, " +
                   "sum(oata.price * oo.quantity) AS sum_quantity_order_budget, " +
                   "sum(value_to_base_currency(oa2.price, oa2.currency)*aoo.quantity) AS sum_quantity_addition_order " +
                   " " +
                   "FROM " +
                   "	purchase_occurrence po " +
                   "	LEFT JOIN tender_occurrence oc ON (oc.tender_id = po.article_tender_id AND oc.occurrence_id=po.occurrence_id) " +
                   "	LEFT JOIN tender_article ta ON (po.article_tender_id = ta.tender_id AND po.article_id = ta.article_id) " +
                   "	LEFT JOIN tender t ON (t.tender_id = ta.tender_id) " +
                   "	LEFT JOIN agreement_occurrence ao ON (po.occurrence_id=ao.occurrence_id) " +
                   "	LEFT JOIN offered_article oa ON (ao.offered_article_id=oa.offered_article_id AND ao.tender_id=oa.tender_id) " +
                   "	LEFT JOIN tender_article oata ON (oa.article_id=oata.article_id AND oa.tender_id=oata.tender_id) " +
                   "	LEFT JOIN order_occurrence oo ON (ao.occurrence_id=oo.occurrence_id) " +
                   "	LEFT JOIN addition_order_occurrence aoo ON (po.occurrence_id=aoo.occurrence_id) " +
                   "	LEFT JOIN offered_article oa2 ON (aoo.offered_article_id=oa2.offered_article_id AND aoo.tender_id=oa2.tender_id) " +
                   "WHERE po.article_tender_id = ? ";
            // Returns at once when cached unless lForceReload is true; a forced call runs both
            // queries again.
            if (lValuesLoaded && !lForceReload)
            {
                return true;
            }
            lValuesLoaded = true;
            // The flag has already been set above, before this query runs.
            oQuery = new SQLQuery(cSQL, new __Array(new __Usual[] { nID }));
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            nValue = Functions.FromDBToFloat(oQuery.FieldGetByName("cost_tender"));
            nValueOption = Functions.FromDBToFloat(oQuery.FieldGetByName("cost_option"));
            nAgreementValue = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_quantity_agreement"));
            nAgreementValueOption = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_option_agreement"));
            nAgreementValueBudget = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_quantity_agreement_budget"));
            nAgreementValueOptionBudget = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_option_agreement_budget"));
            nOrderValue = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_quantity_order"));
            nOrderValueBudget = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_quantity_order_budget"));
            nAdditionOrderValue = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_quantity_addition_order"));
            oQuery.Close();
            // The agreement cost sums come from the agreement table itself, as a separate second
            // query.
            oQuery = new SQLQuery("SELECT sum(sum_purchase) as sum_purchase, sum(sum_option) as sum_option FROM agreement WHERE tender_id=?", new __Array(new __Usual[] { nID }));
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            nSumAgreementCostValue = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_purchase"));
            nSumAgreementCostValueOption = Functions.FromDBToFloat(oQuery.FieldGetByName("sum_option"));
            oQuery.Close();
            return true;
        }
        public override FileRecord NewFile(params __Usual[] argList)
        {
            FileServiceManager oFileServiceManager = oProject.FileServiceManager;
            return new TenderFile(0, this, oProject) {
                FileServiceManager = oFileServiceManager
            };
        }
        public override Boolean Save()
        {
            SQLQuery oQuery;
            if (lNew)
            {
                // Gets the next id from the tender id sequence and a tender number from
                // create_tender_no for the parent group in one round trip.
                oQuery = new SQLQuery("SELECT nextval(?), create_tender_no(?)", new __Array(new __Usual[] { "tender_tender_id_seq", nParentID }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                // Columns are read by position: first the id, then the generated number, which
                // overwrites any number given to the constructor.
                nID = Functions.FromDBToInt(oQuery.FieldGet(1));
                cNo = Functions.FromDBToString(oQuery.FieldGet(2));
                oQuery.Close();
                // The insert writes only id, name, group, number and project, then returns without
                // running the UPDATE branch in this call.
                oQuery = new SQLQuery("INSERT INTO tender (tender_id, name, tender_structure_id, tender_no, project_id) VALUES (?,?,?,?,?)", new __Array(new __Usual[] { nID, cName, nParentID, cNo, oProject.Number }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                lNew = false;
                oQuery.Close();
                return true;
            }
            if (lDeleted)
            {
                // The delete path returns right after DELETE; the changed branch is not reached in
                // the same call.
                oQuery = new SQLQuery("DELETE FROM tender WHERE tender_id=?", new __Array(new __Usual[] { nID }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                lDeleted = false;
                return true;
            }
            if (lHasChanged)
            {
                // Parameter order follows the placeholders in the UPDATE below, with the id last
                // for the WHERE clause.
                __Array qPa = new __Array(new __Usual[] {
                    cNo,
                    cName,
                    cConclusion,
                    cNote,
                    cProgressComment,
                    lLocked,
                    nBudgetPrice,
                    nBudgetPriceOption,
                    nID
                });
                // The third array holds one flag per parameter, in the same order; only locked and
                // the id get false. The last-changed time and user are set by the database
                // functions now() and _current_user().
                oQuery = new SQLQuery("UPDATE tender SET tender_no=?, name = ?, conclusion = ?, note = ?, progress_comment = ?, last_changed = now(), last_changed_by = _current_user(), locked = ?, budget_price = ?, budget_price_option = ? WHERE tender_id = ?", qPa, new __Array(new __Usual[] { true, true, true, true, true, false, true, true, false }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
                // The changed flag is cleared only after a successful UPDATE, so a failure leaves
                // it set for the next Save.
                lHasChanged = false;
            }
            return true;
        }
    }
}
