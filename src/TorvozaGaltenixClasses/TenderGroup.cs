/*
 * Models one node of a tender tree stored in the article_tender_structure table, plus two
 * factories that build such nodes from query rows. A node keeps its kind as a one-letter code
 * ("T", "M" or "S"). The Type property maps that code to the integers 2, 3 and 4, which the
 * context menu, the move rules and the child factory all test. Load fills the fields either from a
 * row the caller supplies or from its own lookup by id. The No, TenderDemands and Type setters
 * raise the change flag only when the value really differs, and Save then picks exactly one of
 * insert, delete or update from the new, deleted and changed flags. Occurrences, Suppliers and
 * GetFiles each run their own query on every access and return newly built objects.
 */
using System;
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    public partial class TenderGroup : LevelItem
    {
        /// <summary>A tender group (level of the tender tree); id 0 makes a new one.</summary>
        public TenderGroup(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        /// <summary>
        /// The group's own number, trimmed of padding by Load and shown before the name in Label.
        /// </summary>
        protected string cNo;
        /// <summary>
        /// Full number computed by the database function tendergroup_no; Save never writes it, and
        /// its setter leaves the change flag alone.
        /// </summary>
        protected string cFullNo;
        /// <summary>
        /// Saved only by the UPDATE branch of Save; the INSERT for a new group leaves this column
        /// out.
        /// </summary>
        protected string cTenderDemands;
        /// <summary>
        /// One-letter kind code: "T", "M" or "S". Any other value, including empty, reads back as
        /// Type 0 and TreeImageIndex 0.
        /// </summary>
        protected string cType;

        /// <summary>
        /// Builds the context menu as triples of action id, label and enabled flag. A main group
        /// allows only a new group and a subgroup allows only a new subgroup. A tender group with
        /// no children allows new tender, group and subgroup. Otherwise the first child decides: a
        /// subgroup child allows tender and subgroup, another group child allows group and
        /// subgroup, and a Tender child allows tender and subgroup.
        /// </summary>
        public override __Array ContextMenuAIDs
        {
            get
            {
                bool lCanNew = false;
                bool lCanNewGroup = false;
                bool lCanNewSub = false;
                bool lNew = false;

                if (Type == /*TYPE_MAINGROUP*/ 3)
                {
                    lCanNewGroup = true;
                }
                else if (Type == /*TYPE_TENDERGROUP*/ 2)
                {
                    // Empty is tested before ALen so that an unset children value counts the same
                    // as an empty array.
                    if (Empty(aChildren) || ALen(aChildren) == 0)
                    {
                        lCanNew = true;
                        lCanNewGroup = true;
                        lCanNewSub = true;
                    }
                    else if (IsInstanceOf(__Usual.ToObject(aChildren[0]), "TenderGroup"))
                    {
                        if (((TenderGroup)__Usual.ToObject(aChildren[0])).Type == /*TYPE_SUBGROUP*/ 4)
                        {
                            lCanNew = true;
                            lCanNewSub = true;
                        }
                        else
                        {
                            lCanNewGroup = true;
                            lCanNewSub = true;
                        }
                    }
                    else if (IsInstanceOf(__Usual.ToObject(aChildren[0]), "Tender"))
                    {
                        lCanNew = true;
                        lCanNewSub = true;
                    }
                }
                else if (Type == /*TYPE_SUBGROUP*/ 4)
                {
                    lCanNewSub = true;
                }
                // For every type, the last entry is enabled only when the node has no children.
                if (Empty(aChildren) || ALen(aChildren) == 0)
                {
                    lNew = true;
                }

                // The log entry is always enabled, and the last entry carries a NIL label.
                return new __Array(new __Usual[] {
                    new __Array(new __Usual[] { 1139, Languages.Language.GetLang("LANG_NEW_T") + " " + Lower(Languages.Language.GetLang("LANG_TENDER")), lCanNew }), // artikel-nr
                    new __Array(new __Usual[] { 1141, Languages.Language.GetLang("LANG_NEW") + " " + Lower(Languages.Language.GetLang("LANG_TENDER_GROUP")), lCanNewGroup }), // Leistungsverzeichnis
                    new __Array(new __Usual[] { 1189, Languages.Language.GetLang("LANG_NEW") + " " + Lower(Languages.Language.GetLang("LANG_SUBGROUP")), lCanNewSub }), // Unter-Leistungsverzeichnis
                    new __Array(new __Usual[] { 1142, Languages.Language.GetLang("LANG_LOG"), true }), // Protokoll
                    new __Array(new __Usual[] { 1140, __Usual._NIL, lNew }) // Löschen
                });
            }
        }

        /// <summary>
        /// A new factory object is created on each read.
        /// </summary>
        public override LevelItemFactory Factory { get => new TenderGroupLevelItemFactory(); }

        public virtual string FullNo
        {
            get => cFullNo;
            // Assigning here leaves the change flag unset, and Save does not write this value
            // either way.
            set
            {
                this.cFullNo = value;
            }
        }

        public override string Label
        {
            // Example: number "1.2" and name "Walls" give "1.2 - Walls".
            get => AsString(cNo) + " - " + cName;
        }

        public virtual string No
        {
            get => cNo;
            // The local variable shadows the field, hence the this. prefix. Assigning an equal
            // string leaves the change flag as it was, so Save issues no UPDATE for it.
            set
            {
                string cNo = value;
                if (!StrEquals(cNo, this.cNo))
                {
                    this.cNo = cNo;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Returns one accumulated entry per article, or per offered article without an article,
        /// found below this group, with net and gross quantities and a status derived from the
        /// row's counts.
        /// </summary>
        public override __Array Occurrences
        {
            get
            {
                SQLQuery oQ;
                TenderGroupOccurrenceAccumulated oTGOA;
                // The first two placeholders both get this group's id and the third gets the
                // project number. The FULL JOIN keeps articles without occurrences as well as
                // occurrences without an article in the tree. Number and name fall back from the
                // article to the offered article's article, and then to the offered article's own
                // fields.
                string cSQL = "SELECT COALESCE(ps.article_id, a.article_id) as article_id, COALESCE(a.article_func_no,a2.article_func_no,oa.article_no) as a_no, " +
                    "COALESCE(a.name,a2.name, oa.article_name) as a_name, COALESCE(a.bim_id,a2.bim_id) as bim_id , " +
                    "COALESCE(a.budget_group,a2.budget_group) as budget_group, COALESCE(a.responsibility,a2.responsibility) as responsibility, " +
                    "COALESCE(a.price,a2.price) as price, sum(ps.net_quantity) as net, sum(ps.gross_quantity) as gross  , count(oa2.article_id) AS oa_count, " +
                    "count(addition_order_quantity) as aoocc_count, count(ordered_quantity) as oocc_count, count(agreement_quantity) as aoc_count, count(tender_quantity) as toc_count  , " +
                    "count(CASE WHEN planned_quantity_net>0 OR planned_quantity_net IS NULL THEN 1 ELSE NULL END) as ao_count  , sum(ps.order_count) as order_count, " +
                    "sum(ps.consignation_count) as consignation_count, count(received_quantity) as received_quantity, " +
                    "oa.offered_article_id FROM articles_below_tender_group(?) At(article_id int4)  " +
                    "FULL JOIN purchase_occurrence('tender-group', ?, ?) ps USING (article_id) " +
                    "LEFT JOIN  article a USING (article_id) " +
                    "LEFT JOIN offered_article oa ON (oa.offered_article_id = ps.offered_article_id AND a.article_id IS NULL)  " +
                    "LEFT JOIN article a2 ON (oa.article_id=a2.article_id) " +
                    "LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) as oa2 ON (ps.article_id=oa2.article_id AND oa2.tender_id=ps.tender_id)  " +
                    "WHERE (room_id IS NOT NULL ) OR (room_id IS NULL AND ps.gross_quantity IS NULL) GROUP BY ps.article_id, a.article_id, a.article_func_no, a.name, a.price, a2.article_func_no, a2.name, a2.price, " +
                    "a.responsibility, a2.responsibility, a.budget_group, a2.budget_group, oa.article_no, oa.article_name, oa.article_name, oa.article_no, oa.offered_article_id, " +
                    "a.bim_id, a2.bim_id ORDER BY a_no ";

                Article oA;
                OfferedArticle oOA;
                __Array aRet = new __Array(new __Usual[0]);
                oQ = new SQLQuery(cSQL, new __Array(new __Usual[] { nID, nID, oProject.Number }));
                // A failed query yields an empty array here, whereas GetFiles returns null on
                // failure.
                if (!oQ.Success)
                {
                    oQ.Close();
                    return aRet;
                }

                while (!oQ.EOF)
                {
                    oA = null;
                    // Rows without an article id leave the Article null in the accumulated entry.
                    if (oQ.FieldGetByName("article_id") != __Usual._NIL)
                    {
                        oA = new Article((int)oQ.FieldGetByName("article_id"), oProject, oQ, false);
                        oA.ArticleNumber = FromDBToString(oQ.FieldGetByName("a_no"));
                        oA.Name = FromDBToString(oQ.FieldGetByName("a_name"));
                        oA.Price = (double)FromDBToFloat(oQ.FieldGetByName("price"));
                        oA._BimID = FromDBToString(oQ.FieldGetByName("bim_id"));
                        oA.BudgetGroup = FromDBToString(oQ.FieldGetByName("budget_group"));
                        oA.Responsibility = FromDBToString(oQ.FieldGetByName("responsibility"));
                    }
                    oTGOA = new TenderGroupOccurrenceAccumulated(oA, this, oProject);
                    // Rows carrying only an offered article get an OfferedArticle holding the
                    // model number and name taken from the fallback columns.
                    if (oQ.FieldGetByName("article_id") == __Usual._NIL && oQ.FieldGetByName("offered_article_id") != __Usual._NIL)
                    {
                        oOA = new OfferedArticle(FromDBToInt(oQ.FieldGetByName("offered_article_id")), oProject, null, null);
                        oOA.ModelNo = FromDBToString(oQ.FieldGetByName("a_no"));
                        oOA.Name = FromDBToString(oQ.FieldGetByName("a_name"));
                        oTGOA.OfferedArticle = oOA;
                    }

                    oTGOA.Project = oProject;
                    oTGOA.Editable = true;
                    // Quantities pass through FromDBToInt, so they are stored as whole numbers.
                    oTGOA.Quantity = FromDBToInt(oQ.FieldGetByName("net"));
                    oTGOA.GrossQuantity = FromDBToInt(oQ.FieldGetByName("gross"));
                    // Set Satus Indices
                    if (FromDBToInt(oQ.FieldGetByName("order_count")) == FromDBToInt(oQ.FieldGetByName("consignation_count")) &&
                        FromDBToInt(oQ.FieldGetByName("received_quantity")) > 0)
                    {
                        oTGOA.StatusIndex = 10;
                    }
                    else if (FromDBToInt(oQ.FieldGetByName("consignation_count")) > 0 && FromDBToInt(oQ.FieldGetByName("received_quantity")) > 0)
                    {
                        oTGOA.StatusIndex = 11;
                    }
                    else if (FromDBToInt(oQ.FieldGetByName("oocc_count")) > 0)
                    {
                        // Example: oocc_count 2 and ao_count 3 give status 5 with sub-status 1,
                        // because more planned entries exist than ordered ones.
                        oTGOA.StatusIndex = 5;
                        if (FromDBToInt(oQ.FieldGetByName("ao_count")) > FromDBToInt(oQ.FieldGetByName("oocc_count")) ||
                            FromDBToInt(oQ.FieldGetByName("toc_count")) > FromDBToInt(oQ.FieldGetByName("oocc_count")) ||
                            FromDBToInt(oQ.FieldGetByName("aoc_count")) > FromDBToInt(oQ.FieldGetByName("oocc_count")))
                        {
                            oTGOA.SubStatusIndex = 1;
                        }
                    }
                    else if (FromDBToInt(oQ.FieldGetByName("aoc_count")) > 0)
                    {
                        // Agreement stage: the sub-status flags planned or tendered counts that
                        // exceed the agreement count.
                        oTGOA.StatusIndex = 4;
                        if (FromDBToInt(oQ.FieldGetByName("ao_count")) > FromDBToInt(oQ.FieldGetByName("aoc_count")) ||
                            FromDBToInt(oQ.FieldGetByName("toc_count")) > FromDBToInt(oQ.FieldGetByName("aoc_count")))
                        {
                            oTGOA.SubStatusIndex = 1;
                        }
                    }
                    else if (FromDBToInt(oQ.FieldGetByName("oa_count")) > 0)
                    {
                        // Offer stage: the sub-status is set when fewer offered articles exist
                        // than tender or planned entries, for example oa_count 1 and toc_count 2.
                        oTGOA.StatusIndex = 3;
                        if (FromDBToInt(oQ.FieldGetByName("oa_count")) < FromDBToInt(oQ.FieldGetByName("toc_count")) ||
                            FromDBToInt(oQ.FieldGetByName("oa_count")) < FromDBToInt(oQ.FieldGetByName("ao_count")))
                        {
                            oTGOA.SubStatusIndex = 1;
                        }
                    }
                    else if (FromDBToInt(oQ.FieldGetByName("toc_count")) > 0)
                    {
                        // Tender stage: the sub-status is set when planned entries outnumber
                        // tendered ones.
                        oTGOA.StatusIndex = 2;
                        if (FromDBToInt(oQ.FieldGetByName("ao_count")) > FromDBToInt(oQ.FieldGetByName("toc_count")))
                        {
                            oTGOA.SubStatusIndex = 1;
                        }
                    }
                    else
                    {
                        // Status 1 is used when none of the counts above is positive.
                        oTGOA.StatusIndex = 1;
                    }
                    // A negative net quantity sets sub-status 1 whatever status was chosen above.
                    if (oTGOA.Quantity < 0)
                    {
                        oTGOA.SubStatusIndex = 1;
                    }
                    AAdd(aRet, oTGOA);
                    oQ.Skip(1);
                }

                oQ.Close();
                return aRet;
            }
        }

        public override string ParentStrId
        {
            get
            {
                // Load stores -1 for a root through coalesce, so any root reports the purchase
                // item as its parent. Example: parent 7 gives "TenderGroup7".
                if (nParentID < 1)
                {
                    return "PurchaseItem";
                }
                return "TenderGroup" + AsString(nParentID);
            }
        }

        public override string StrId
        {
            get => "TenderGroup" + AsString(nID);
        }

        /// <summary>
        /// Lists the suppliers mapped to this group, each with its optional contact. The loop
        /// relies on EOF alone and does not check Success.
        /// </summary>
        public virtual __Array Suppliers
        {
            get
            {
                SQLQuery oQ;
                __Array aSupp = new __Array(new __Usual[0]);
                string cSQL = "SELECT s.*, c.id as supplier_contact,c.first_name, c.last_name, c.phone_work, c.phone_cell, c.fax, c.email as contact_email, " +
                              "c.note as contact_note, c.position as contact_position " +
                              "FROM supplier s NATURAL JOIN supplier_tendergroup_map m " +
                              "LEFT JOIN supplier_contact c " +
                              "ON (m.supplier_contact=c.id AND m.supplier_id=c.supplier_id) " +
                              "WHERE tender_group_id=? ORDER BY name";

                oQ = new SQLQuery(cSQL, new __Array(new __Usual[] { nID }), false);
                while (!oQ.EOF)
                {
                    Supplier oSupp = new Supplier(oProject, __Usual._NIL, oQ);
                    SupplierContact oSC;
                    // Empty treats both NIL and zero as empty, so such rows get a null contact.
                    if (!Empty(oQ.FieldGetByName("supplier_contact")))
                    {
                        oSC = new SupplierContact((int)oQ.FieldGetByName("supplier_contact"), oProject);
                        oSC.FirstName = FromDBToString(oQ.FieldGetByName("first_name"));
                        oSC.LastName = FromDBToString(oQ.FieldGetByName("last_name"));
                        oSC.PhoneCell = FromDBToString(oQ.FieldGetByName("phone_cell"));
                        oSC.PhoneWork = FromDBToString(oQ.FieldGetByName("phone_work"));
                        oSC.Fax = FromDBToString(oQ.FieldGetByName("fax"));
                        oSC.Email = FromDBToString(oQ.FieldGetByName("contact_email"));
                        oSC.Note = FromDBToString(oQ.FieldGetByName("contact_note"));
                        oSC.Position = FromDBToString(oQ.FieldGetByName("contact_position"));
                    }
                    else
                    {
                        oSC = null;
                    }
                    TenderGroupSupplierRelation oTGSR = new TenderGroupSupplierRelation(this, oSupp, oSC);
                    // Marked as not new because the mapping row already exists in the database.
                    oTGSR.IsNew = false;
                    AAdd(aSupp, oTGSR);
                    oQ.Skip(1);
                }
                oQ.Close();
                return aSupp;
            }
        }

        public virtual string TenderDemands
        {
            get => cTenderDemands;
            set
            {
                // Uses the same compare-then-flag pattern as the No setter.
                string cTenderDemands = value;
                if (!StrEquals(cTenderDemands, this.cTenderDemands))
                {
                    this.cTenderDemands = cTenderDemands;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// The image numbering differs from Type: "M" gives 1, "S" gives 2 and "T" gives 3.
        /// </summary>
        public override int TreeImageIndex
        {
            get
            {
                if (cType == "M")
                    return 1;
                else if (cType == "T")
                    return 3;
                else if (cType == "S")
                    return 2;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Maps the stored code to a number: "T" gives 2, "M" gives 3, "S" gives 4, and anything
        /// else gives 0.
        /// </summary>
        public virtual int Type
        {
            get
            {
                if (cType == "T")
                    return 2;
                else if (cType == "M")
                    return 3;
                else if (cType == "S")
                    return 4;
                else
                    return 0;
            }

            // Numbers other than 2, 3 and 4 map to an empty code. Example: setting 1 on a "T"
            // group stores "", flags a change, and Type then reads 0.
            set
            {
                int nType = value;
                string cType = "";
                if (nType == 2)
                    cType = "T";
                else if (nType == 3)
                    cType = "M";
                else if (nType == 4)
                    cType = "S";

                if (!StrEquals(cType, this.cType))
                {
                    this.cType = cType;
                    lHasChanged = true;
                }
            }
        }

        /// <summary>
        /// Every type other than 4 or 3, including 0, gets the tender-group text.
        /// </summary>
        public override string TypeText
        {
            get
            {
                if (Type == 4)
                    return Languages.Language.GetLang("LANG_SUBGROUP");
                else if (Type == 3)
                    return Languages.Language.GetLang("LANG_MAINGROUP");
                else
                    return Languages.Language.GetLang("LANG_TENDER_GROUP");
            }
        }

        /// <summary>
        /// Returns the files mapped to this group sorted by document name, or null if the query
        /// fails. Each file is created with its id, fills itself from the same row, and shares the
        /// project's file service manager.
        /// </summary>
        public override __Array GetFiles(params __Usual[] args)
        {
            FileServiceManager oFSM = oProject.FileServiceManager;
            SQLQuery oQ;
            __Array aRet = new __Array(new __Usual[0]);
            oQ = new SQLQuery("SELECT * FROM tendergroup_file JOIN tendergroup_file_map USING (fileid) LEFT JOIN " +
                "users u ON (uploaded_by=u.username) WHERE tendergroup_id = ? ORDER BY document_name",
                new __Array(new __Usual[] { nID }), false);
            if (!oQ.Success)
            {
                oQ.Close();
                return null;
            }
            while (!oQ.EOF)
            {
                TenderGroupFile oFile = new TenderGroupFile(oQ.FieldGetByName("fileid"), this, oProject);
                oFile.Load(oQ);
                oFile.FileServiceManager = oFSM;
                AAdd(aRet, oFile);
                oQ.Skip(1);
            }
            oQ.Close();
            return aRet;
        }

        /// <summary>
        /// When a query is supplied (as the factories do), only its current row is read and the
        /// caller keeps ownership of it. When it is empty, the row is fetched by this node's id,
        /// false is returned if that fails or finds no row, and that query is closed here. Id and
        /// name come from the constructor, not from this method.
        /// </summary>
        public override bool Load(SQLQuery oQuery)
        {
            bool lNew = false;
            if (Empty(oQuery))
            {
                oQuery = new SQLQuery("SELECT level_id as id, coalesce(parent, -1) as parent, no, name, tender_demands, " +
                                      "tender_structure_level_depth(level_id) as depth, tendergroup_no(level_id) as full_no, type " +
                                      "FROM article_tender_structure WHERE level_id=?", new __Array(new __Usual[] { nID }));
                if (!oQuery.Success || oQuery.RowCount == 0)
                {
                    oQuery.Close();
                    return false;
                }
                // Records that the query was opened here, so only that query is closed below.
                lNew = true;
            }

            // AllTrim removes padding from the stored number before it is compared or shown.
            cNo = AllTrim(AsString(oQuery.FieldGetByName("no")));
            nParentID = FromDBToInt(oQuery.FieldGetByName("parent"));
            cTenderDemands = FromDBToString(oQuery.FieldGetByName("tender_demands"));
            cFullNo = FromDBToString(oQuery.FieldGetByName("full_no"));
            cType = FromDBToString(oQuery.FieldGetByName("type"));
            if (lNew)
            {
                oQuery.Close();
            }
            return true;
        }

        /// <summary>
        /// Sets the code to "M" and saves immediately; the result is whatever Save returns.
        /// </summary>
        public virtual bool MakeMainGroup(params __Usual[] args)
        {
            Type = /*TYPE_MAINGROUP*/ 3;
            return Save();
        }

        /// <summary>
        /// Handles two kinds of dropped item. An article occurrence moves its article into this
        /// group, unless this is a main group or already has group children, in which case an error
        /// box is shown. A tender group may only be moved under a main group. Any other record
        /// returns false.
        /// </summary>
        public override bool MoveTo(DBRecord oLI)
        {
            if (oLI is TenderGroupOccurrenceAccumulated)
            {
                TenderGroupOccurrenceAccumulated oTGOA = (TenderGroupOccurrenceAccumulated)oLI;
                Article oA = null;
                // An occurrence built from an offered-article-only row has no Article and cannot
                // be moved.
                if (Empty(oTGOA.Article))
                {
                    return false;
                }
                oA = oTGOA.Article;
                bool lHasGroupChild = false;
                // Scans all children and stops at the first TenderGroup found.
                for (int i = 0; i < ALen(aChildren); i++)
                {
                    if (IsInstanceOf(__Usual.ToObject(aChildren[i]), "TenderGroup"))
                    {
                        lHasGroupChild = true;
                        break;
                    }
                }
                if (Type == 3 || lHasGroupChild)
                {
                    ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_CANT_MOVE_ARTICLE_TO_THIS_TENDERGROUP"), oProject.ShellWindow);
                    return false;
                }
                // Dropping onto the article's current group is a no-op that returns false.
                if (oA.TenderLevel == nID)
                {
                    return false;
                }
                if (oA.ChangeTenderGroup(nID))
                {
                    // The article's displayed group text is updated only after the database change
                    // succeeds.
                    oA.TenderLevelText = Name;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (oLI is TenderGroup)
            {
                LevelItem oLevelItem = (LevelItem)oLI;
                if (oLI is TenderGroup)
                {
                    // Only a tender group (2) into a main group (3) is accepted. Example: dropping
                    // a subgroup onto a main group returns false.
                    if (((TenderGroup)oLI).Type != 2 || Type != 3)
                    {
                        return false;
                    }
                }
                // Dropping a group onto its current parent returns false without calling the base
                // move.
                if (nID == oLevelItem.ParentID) { return false; }
                return base.MoveTo(oLevelItem);
            }

            return false;
        }

        /// <summary>
        /// Returns an unsaved file record with id 0 that is already wired to the project's file
        /// service manager.
        /// </summary>
        public override FileRecord NewFile(params __Usual[] args)
        {
            FileServiceManager oFSM = oProject.FileServiceManager;
            TenderGroupFile oTenderGroupFile;
            oTenderGroupFile = new TenderGroupFile(0, this, oProject);
            oTenderGroupFile.FileServiceManager = oFSM;
            return oTenderGroupFile;
        }

        /// <summary>
        /// Runs at most one statement, checked in order: insert when new, delete when marked
        /// deleted, update when changed. It returns false if any query in the chosen branch fails,
        /// and true when no flag is set.
        /// </summary>
        public override bool Save()
        {
            SQLQuery oQ;
            bool lRetVal = true;
            if (lNew)
            {
                // The id is drawn from the sequence first, so the INSERT writes an explicit
                // level_id and nID is known afterwards.
                oQ = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "article_tender_structure_id_seq" }));
                if (!oQ.Success)
                {
                    lRetVal = false;
                }
                else
                {
                    nID = FromDBToInt(oQ.FieldGetByName("nextval"));
                    oQ.Close();
                    // A negative nParentID, such as the -1 Load stores for roots, writes NULL.
                    // Otherwise oParent.ID is used, so oParent must be set.
                    oQ = new SQLQuery("INSERT INTO article_tender_structure(level_id, parent, no, name, type) VALUES (?,?,?,?,?)",
                        new __Array(new __Usual[] { nID, nParentID < 0 ? __Usual._NIL : (__Usual)oParent.ID, cNo, cName, cType }));
                    if (!oQ.Success)
                    {
                        lRetVal = false;
                    }
                    lNew = false;
                }
                // Closes whichever query is current, including the nextval query when it failed.
                oQ.Close();
            }
            else if (lDeleted)
            {
                oQ = new SQLQuery("DELETE FROM article_tender_structure WHERE level_id=?", new __Array(new __Usual[] { nID }));
                if (!oQ.Success)
                {
                    lRetVal = false;
                }
                lDeleted = false;
                oQ.Close();
                // After the delete, a TenderGroup parent reloads its own row from the database
                // through Load(null).
                if (IsInstanceOf(oParent, "TenderGroup"))
                {
                    oParent.Load(null);
                }
            }
            else if (lHasChanged)
            {
                // Writes every editable column, including parent, which is NULL for roots in the
                // same way as the insert.
                oQ = new SQLQuery("UPDATE article_tender_structure SET parent=?, no=?, name=?, tender_demands=?, type=? WHERE level_id=?",
                        new __Array(new __Usual[] { nParentID < 0 ? __Usual._NIL : (__Usual)oParent.ID, cNo, cName, cTenderDemands, cType, nID }),
                        new __Array(new __Usual[] { true, false, false, false, false, false }));
                if (!oQ.Success)
                {
                    lRetVal = false;
                }
                lHasChanged = false;
                oQ.Close();
            }
            return lRetVal;
        }
    }

    /// <summary>
    /// Builds tree nodes for the admin view, limited to tender and main groups, each marked with
    /// whether a user mapping joined.
    /// </summary>
    public class TenderGroupAdminLevelItemFactory : LevelItemFactory
    {
        #region Properties

        /// <summary>
        /// The first placeholder is echoed back as projectno and the second is compared with
        /// username. Mapping rows whose username is NULL also join and so set include.
        /// </summary>
        public override string Query
        {
            get => "SELECT s.level_id as id, coalesce(parent, -1) as parent, no, name, tender_demands, " +
                   "tender_structure_level_depth(s.level_id) AS depth, ? AS projectno, " +
                   "\ttendergroup_no(s.level_id) AS full_no, type, CASE WHEN username IS NULL THEN FALSE ELSE TRUE END as include " +
                   "FROM article_tender_structure s " +
                   "LEFT JOIN tendergroup_user_map m ON (m.level_id=s.level_id AND (username IS NULL OR username = ?)) " +
                   "WHERE (type = 'T' OR type = 'M') ORDER BY depth, parent, no";
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns null for an empty query. Otherwise builds the node from the row's id and trimmed
        /// name, then loads the rest from that same row.
        /// </summary>
        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            if (Empty(oQuery))
            {
                return null;
            }

            TenderGroupWithInclude oL = new TenderGroupWithInclude(oQuery.FieldGetByName("id"), AllTrim(AsString(oQuery.FieldGetByName("name"))), oProject);
            oL.Load(oQuery);
            oL.Include = FromDBToLogic(oQuery.FieldGetByName("include"));
            return oL;
        }
        #endregion
    }

    public partial class TenderGroupLevelItemFactory : LevelItemFactory
    {
        #region Properties

        /// <summary>
        /// Rows come sorted by depth, then parent, then number, so shallower levels are read before
        /// deeper ones.
        /// </summary>
        public override string Query
        {
            get => "SELECT level_id as id, coalesce(parent, -1) as parent, no, name, tender_demands, " +
                   "tender_structure_level_depth(level_id) as depth, tendergroup_no(level_id) as full_no, type " +
                   "FROM article_tender_structure ORDER BY depth, parent, no";
        }
        #endregion

        #region Methods
        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            if (Empty(oQuery))
            {
                return null;
            }

            // The raw id value is handed to the constructor, which converts it with FromDBToInt.
            TenderGroup oL = new TenderGroup(oQuery.FieldGetByName("id"), AllTrim(AsString(oQuery.FieldGetByName("name"))), oProject);
            oL.Load(oQuery);
            return oL;
        }

        /// <summary>
        /// Expects parent, project and type in that order; missing arguments become NIL. Type 1
        /// creates a Tender with id 0 carrying the parent's name and id, saves it at once, and
        /// returns null if that save fails. Types 2, 3 and 4 are passed on to PurchaseItemFactory,
        /// and any other type returns null.
        /// </summary>
        public override LevelItem CreateChild(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            __Usual oParent = nArgs >= 1 ? args[0] : __Usual._NIL;
            __Usual oProject = nArgs >= 2 ? args[1] : __Usual._NIL;
            __Usual nType = nArgs >= 3 ? args[2] : __Usual._NIL;

            LevelItem oNewLevelItem = null;
            if (nType == /*TYPE_TENDER*/ 1)
            {
                oNewLevelItem = new Tender(new __Usual[] { 0, IVarGet(__Usual.ToObject(oParent), "Name"), IVarGet(__Usual.ToObject(oParent), "ID"), oProject });
                if (!oNewLevelItem.Save())
                {
                    return null;
                }
            }
            else if (nType == /*TYPE_TENDERGROUP*/ 2 || nType == /*TYPE_SUBGROUP*/ 4 || nType == /*TYPE_MAINGROUP*/ 3)
            {
                oNewLevelItem = new PurchaseItemFactory().CreateChild(oParent, oProject, nType);
            }
            return oNewLevelItem;
        }
        #endregion
    }
}
