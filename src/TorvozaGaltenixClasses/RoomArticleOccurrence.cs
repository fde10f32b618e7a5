/*
 * Loads, describes and saves room equipment occurrences. Load reads one query row into an
 * occurrence, LoadPurchase ranks its purchase stage, and Save or SaveSkipOccurrenceData write it
 * back through DoSave. RoomArticleOccurrence handles occurrence rows that may come from several
 * source tables. Its per-occurrence field data sits in a manager that is created on first use.
 * StandardRoomArticleOccurrence stores its rows only in article_std_room_quantity and gets its ids
 * from a sequence. Both classes can build a '#'-joined ordering string by climbing from a sub
 * article up through its parents in a shared array.
 */
using System;
using XSharp;
using Domain;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Its flags (Editable, SubArticle, FromStandardRoom, IsDerived, CanSwapArticleOnSub) are set
    /// by Load from the source table and the user's rights. DoSave then uses those same flags to
    /// choose which table, if any, it writes to.
    /// </summary>
    public class RoomArticleOccurrence : AbstractRoomArticleOccurrence
    {
        /// <summary>
        /// Holds the occurrence key, filled from ps_id in Load or from the RETURNING clause of the
        /// insert in DoSave. It is the key for UPDATE occurrence and the value sub articles match
        /// against ParentOccurrenceId in GetSubOrderString.
        /// </summary>
        public int nOccurrenceID;
        /// <summary>
        /// A value above zero adds a "replaces" flag in Load and makes StatusColor Orange when the
        /// row is visible but not new or changed.
        /// </summary>
        public int nOriginalArticleID;

        /// <summary>
        /// Written through the ExistingQuantity setter, which marks the object changed. A value
        /// above zero is needed before ExistingEquipment will query anything.
        /// </summary>
        protected int nExistingQuantity;
        protected int nNetQuantity;
        /// <summary>
        /// Set true by Load only when real_existing_quantity is above zero. It gates the
        /// ExistingEquipment lookup.
        /// </summary>
        protected bool lExistingQuantityIsReal;
        /// <summary>
        /// Load sets this true only when the user has both equipment rights and responsibility
        /// rights. It is cleared again for rows that have no quantity_id yet.
        /// </summary>
        protected bool lOccurrenceDataIsEditable;

        /// <summary>
        /// Filled from offered_article_id by Load, and again by LoadPurchase for addition-order and
        /// agreement rows.
        /// </summary>
        protected int nOfferedArticleID;
        /// <summary>
        /// Used by ArticleNumber and Name as a fallback when there is no article or item, and as
        /// the source of an alternative-number suffix.
        /// </summary>
        protected OfferedArticle oOfferedArticle;

        /// <summary>
        /// Backing field for the OccurrenceFieldDataManager property, which creates it on first
        /// read.
        /// </summary>
        private ArticleOccurrenceFieldDataManager oOccurrenceFieldDataManager;

        /// <summary>
        /// Caches the result of the ExistingEquipment query. An empty array means it has not been
        /// loaded, so the query runs again on every read until at least one row is found.
        /// </summary>
        protected __Array aExistingEquipment = new __Array(new __Usual[0]);

        public virtual int OccurrenceID
        {
            get { return nOccurrenceID; }
        }

        public virtual int OriginalArticleID
        {
            get { return nOriginalArticleID; }
        }

        /// <summary>
        /// Colors are checked from the top down. Example: an Editable row that is not new, deleted
        /// or changed, with IsDerived true, gives Orange. The same row with HasChanged true gives
        /// Red. A row with none of the four enabling flags gives Grey, whatever its other state.
        /// </summary>
        public override OccurrenceStatusColor StatusColor
        {
            get
            {
                //
                // Black = Normal article w/o flags
                // Red = New or modified data
                // Orange = Derived article
                //
                if (Editable || HasChanged || CanSwapArticleOnSub || lOccurrenceDataIsEditable)
                {
                    // Red wins over Orange, so a changed derived row shows as changed.
                    if (IsNew || IsDeleted || HasChanged)
                    {
                        return OccurrenceStatusColor.Red; // Red
                    }
                    else if (IsDerived || nOriginalArticleID > 0)
                    {
                        return OccurrenceStatusColor.Orange; // Orange
                    }

                    return OccurrenceStatusColor.Black; // Black
                }
                else
                {
                    return OccurrenceStatusColor.Grey; // Grey
                }
            }
        }

        public virtual bool IsOccurrenceDataEditable
        {
            get { return this.lOccurrenceDataIsEditable; }
        }

        /// <summary>
        /// With an offered article that has an AlternativeToNo, the result is "number.alternative",
        /// with no indentation even for sub articles. For a sub article, each '#' in OrderString
        /// adds four leading spaces. For example, "P3#X7" holds one '#', so the number gets four
        /// spaces in front of it.
        /// </summary>
        public override string ArticleNumber
        {
            get
            {
                //Extract ArticleNumber
                if (!XSharp.RT.Functions.Empty(this.Article))
                {
                    if (!XSharp.RT.Functions.Empty(oOfferedArticle) && !XSharp.RT.Functions.Empty(this.oOfferedArticle.AlternativeToNo))
                    {
                        return this.Article.ArticleNumber + "." + this.oOfferedArticle.AlternativeToNo;
                    }

                    if (SubArticle)
                    {
                        int nHashes = (int)XSharp.Core.Functions.Occurs("#", this.OrderString);
                        // PadL of an empty string to 4 × nHashes characters gives only the
                        // indentation spaces. With no '#' in OrderString the padding is empty.
                        return XSharp.RT.Functions.PadL("", (uint)(4 * nHashes), " ") + this.Article.ArticleNumber;
                    }
                    else
                    {
                        return this.Article.ArticleNumber;
                    }
                }
                else
                {
                    // Without an article, only the offered article's number is shown. If neither
                    // exists, the result is an empty string.
                    if (!XSharp.RT.Functions.Empty(oOfferedArticle))
                    {
                        return oOfferedArticle.ArticleNumber;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless the existing quantity is marked real and is above zero. Otherwise
        /// the array is filled once from the database and reused on later reads.
        /// </summary>
        public virtual __Array ExistingEquipment
        {
            get
            {
                if (this.lExistingQuantityIsReal && nExistingQuantity > 0)
                {
                    if (XSharp.RT.Functions.Empty(aExistingEquipment))
                    {
                        // Rows are matched by this occurrence's nID together with the current room
                        // and article ids. Each row becomes an ExistingArticle that is built from
                        // the open query, so it is created before Skip moves to the next row.
                        SQLQuery oQuery = new SQLQuery("SELECT e.*, (SELECT count(*) FROM existing_article_image WHERE existing_article_id=e.id) as image_count, r.name AS room_name, r.room_func_no, r.arcitect_no, r.user_room_no, a.article_func_no, a.name AS to_article_name, a.price as to_article_price  FROM article_existing_equipment e LEFT OUTER JOIN room r ON e.room_id=r.id LEFT OUTER JOIN article a USING (article_id) WHERE quantity_id=? AND room_id=? AND article_id=?", new __Array(new __Usual[] { nID, this.Room.ID, this.Article.ID }), false);
                        if (!oQuery.Success)
                        {
                            oQuery.Close();
                            // On a failed query, null is returned and the cache stays empty, so
                            // the next read tries the query again.
                            return null;
                        }

                        while (!oQuery.EOF)
                        {
                            XSharp.RT.Functions.AAdd(aExistingEquipment, new __Usual(new ExistingArticle(new __Usual(oProject), __Usual._NIL, new __Usual(oQuery))));
                            oQuery.Skip(1);
                        }
                        oQuery.Close();
                    }
                    return aExistingEquipment;
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual int ExistingQuantity
        {
            get { return this.nExistingQuantity; }
            // Only an actual change in value marks the object changed. Load writes through this
            // setter and then clears the flag at its end, so a freshly loaded row does not count
            // as changed.
            set
            {
                if (value != this.nExistingQuantity)
                {
                    this.nExistingQuantity = value;
                    this.lHasChanged = true;
                }
            }
        }

        public virtual bool ExistingQuantityIsReal
        {
            get { return this.lExistingQuantityIsReal; }
            set { this.lExistingQuantityIsReal = value; }
        }

        /// <summary>
        /// Uses the item's name first, then the offered article's name, and otherwise an empty
        /// string.
        /// </summary>
        public override string Name
        {
            get
            {
                if (!XSharp.RT.Functions.Empty(oItem))
                {
                    return oItem.Name;
                }
                else
                {
                    if (!XSharp.RT.Functions.Empty(oOfferedArticle))
                    {
                        return oOfferedArticle.Name;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        public virtual string ClassificationNumber
        {
            get { return this.cClassificationNumber; }
        }

        public virtual int NetQuantity
        {
            get { return this.nNetQuantity; }
            set { this.nNetQuantity = value; }
        }

        public virtual OfferedArticle OfferedArticle
        {
            get { return this.oOfferedArticle; }
            set { this.oOfferedArticle = value; }
        }

        public virtual int OfferedArticleID
        {
            get { return this.nOfferedArticleID; }
            set { this.nOfferedArticleID = value; }
        }

        /// <summary>
        /// Reading this getter goes through the OccurrenceFieldDataManager property, which creates
        /// the manager whenever oItem is set. Unsaved field data therefore also counts as a change.
        /// The setter touches only the base flag, not the manager.
        /// </summary>
        public override bool HasChanged
        {
            //* OccurrenceFieldDataManager lazy instanced so it means "loaded -> changed" and check for changes
            get { return base.HasChanged || !XSharp.RT.Functions.Empty(this.OccurrenceFieldDataManager) && this.OccurrenceFieldDataManager.HasAnyFieldDataChanged(); }
            set { base.HasChanged = value; }
        }

        public virtual bool IsDerived { get; set; }

        public virtual bool CanSwapArticleOnSub { get; set; }

        public virtual int EquipmenListTypeCode { get; set; }

        public virtual int ParentOccurrenceId { get; set; }

        /// <summary>
        /// Builds a key of trimmed article number plus occurrence id, then hands it to the parent,
        /// which puts its own key in front. Example: child "X" with id 7 under parent "P" with id 3
        /// gives "X7", then "P3#X7". AllTrim removes the indentation spaces that ArticleNumber adds
        /// for sub articles.
        /// </summary>
        public virtual string GetSubOrderString(string cInput, __Array aOccurrence)
        {
            int nPos;
            RoomArticleOccurrence oTmpArt;

            int pid = this.ParentOccurrenceId;

            string cOut = XSharp.Core.Functions.AllTrim(this.ArticleNumber) + this.OccurrenceID.ToString();

            if (!XSharp.RT.Functions.Empty(cInput))
            {
                cOut = cOut + "#" + cInput;
            }

            if (this.SubArticle)
            {
                // x = Occurrence class
                nPos = -1;
                int nLen = (int)XSharp.RT.Functions.ALen(aOccurrence);
                for (int i = 0; i < nLen; i++)
                {
                    // The first element whose OccurrenceID equals ParentOccurrenceId is taken as
                    // the parent. If no element matches, the recursion stops and the key built so
                    // far is returned.
                    if (XSharp.RT.Functions.IVarGet(__Usual.ToObject(aOccurrence[i]), "OccurrenceID") == pid)
                    {
                        nPos = i;
                        break;
                    }
                }

                if (nPos >= 0)
                {
                    oTmpArt = (RoomArticleOccurrence)__Usual.ToObject(aOccurrence[nPos]);
                    // The child takes its parent's FromStandardRoom and IsDerived values as a side
                    // effect of building the key. After that, the parent continues the chain.
                    this.FromStandardRoom = oTmpArt.FromStandardRoom;
                    this.IsDerived = oTmpArt.IsDerived;
                    return oTmpArt.GetSubOrderString(cOut, aOccurrence);
                }
            }

            return cOut;
        }

        public RoomArticleOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject)
            : base(oItem, oOccursIn, oListType, oProject)
        {
            // These are the values for an occurrence built in code; Load replaces them from the
            // query row.
            nExistingQuantity = 0;
            lExistingQuantityIsReal = false;
        }

        /// <summary>
        /// The steps run in order, and later steps override earlier ones. Editable starts from the
        /// user's rights, then the source table changes it, then a tender lock, an offered article
        /// with no article and a new row can each clear it. Each step appends its text to cFlags,
        /// which is added to Status at the end. The method always returns true.
        /// </summary>
        public override bool Load(SQLQuery oQuery)
        {
            string cQueryTableName = "";
            string cFlags = "";
            int nSubArticlePlannedCount;

            this.Editable = true;

            // A rights level above Edit makes the row read-only without adding a flag. A
            // responsibility mismatch makes it read-only and adds the "other responsibility" text.
            if (this.oProject.User.EquipmentRights > PermissionLevel.Edit)
            {
                this.Editable = false;
            }
            else if (!this.oProject.User.HasResponsibilityPermission(oQuery.FieldGetStringByName("responsibility"), (int)PermissionLevel.Edit))
            {
                this.Editable = false;
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_OTHER_RESPONSIBILITY"));
            }
            else
            {
                this.lOccurrenceDataIsEditable = true;
            }

            // table_name tells which source the row came from: a standard room, a sub article, a
            // derived standard, or a room quantity.
            cQueryTableName = XSharp.RT.Functions.AsString(oQuery.FieldGetByName("table_name"));

            this.EquipmenListTypeCode = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("equipment_type_code"));

            if (cQueryTableName == "article_std_room_quantity") // STD
            {
                this.FromStandardRoom = true;
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_FROM_STD_ROM"));

                // Standard-room rows stay editable only when the equipment type code is 3. Any
                // other code makes them read-only.
                if (this.EquipmenListTypeCode == 3) // Room-std --> not editable unless derived list type
                {
                    this.Editable = true;
                }
                else
                {
                    this.Editable = false;
                }
            }
            else if (cQueryTableName == "article_sub_article")
            {
                // The category name is looked up in the project cache. If several categories
                // match, the last one found wins. If none matches, the flag text starts with an
                // empty name.
                this.nSubCategoryId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("article_sub_category_id"));
                if (this.SubCategoryId != 0)
                {
                    string cName = "";
                    foreach (SubArticleCategory oSubArtCat in this.oProject.Cache.Items<SubArticleCategory>())
                    {
                        if (oSubArtCat.Id == this.SubCategoryId)
                        {
                            cName = oSubArtCat.Name;
                        }
                    }

                    cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, cName + " " + Languages.Language.GetLang("LANG_FOR") + " " + XSharp.RT.Functions.AsString(oQuery.FieldGetByName("sub_parent_article_func_no")));
                }
                else
                {
                    cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_SUB_ARTICLE_FOR") + " " + XSharp.RT.Functions.AsString(oQuery.FieldGetByName("sub_parent_article_func_no")));
                }

                // Sub-article rows are always read-only here. They may still swap their article
                // when the list type code is not 2, unless a tender lock clears that later.
                this.Editable = false;
                this.SubArticle = true;
                if (this.EquipmenListTypeCode != 2)
                {
                    this.CanSwapArticleOnSub = true;
                }
            }
            else if (cQueryTableName == "std_derived") // STD - Derived
            {
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_DERIVED"));
                this.Editable = true;
                this.IsDerived = true;
                this.FromStandardRoom = true;
            }
            else if (cQueryTableName == "article_room_quantity" && this.EquipmenListTypeCode == 3)
            {
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_DERIVED"));
                this.Editable = true;
                this.IsDerived = true;
            }

            //= PLANNED == Children
            nSubArticlePlannedCount = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("planned_no_subarticle"));
            // Example: a value of 1 gives "1 sub article" and a value of 3 gives "3 sub articles".
            // The word is lower-cased from the language text.
            if (nSubArticlePlannedCount > 0)
            {
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_no_subarticle")) + " " + (nSubArticlePlannedCount > 1 ? XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_SUB_ARTICLES")) : XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_SUB_ARTICLE"))));
            }

            nOriginalArticleID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("original_article_id"));
            if (nOriginalArticleID > 0)
            {
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_REPLACES") + " " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("swapped_article_func_no")));
            }

            // A row with an offered article but no article_id is made read-only.
            if (oQuery.FieldGetByName("offered_article_id") != __Usual._NIL && oQuery.FieldGetByName("article_id") == __Usual._NIL)
            {
                this.Editable = false; // PLA Missing-extra = not editable
            }

            // Taken from ps_id, a column that the code's own comment says is produced in the
            // stored procedure.
            this.nOccurrenceID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("ps_id")); // temporary var in stored procedure
            this.ParentOccurrenceId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("parent_occurrence_id"));
            this.ID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("quantity_id"));
            this.Priority = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_priority"));
            this.lToTender = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("in_procurement"));
            this.Comment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("planned_comment"));
            this.Quantity = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("gross_quantity"));
            // Writing through the setter sets lHasChanged. The HasChanged = false near the end of
            // Load clears it again.
            this.ExistingQuantity = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("existing_quantity"));
            this.NetQuantity = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("net_quantity"));
            this.Owner = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("owner"));

            // This overwrites the SubArticle value set for article_sub_article rows. The parent id
            // column alone decides the final value.
            this.SubArticle = oQuery.FieldGetIntByName("sub_article_parent_id") > 0;
            this.OfferedArticleID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id"));
            this.nEquipmentListCategoryId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("equipment_list_category_id"));

            this.cClassificationNumber = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("occ_classification_number"));

            // Users with only read rights on tenders take the stored tender_lock value. For
            // everyone else, the row is locked exactly when it is in procurement.
            if (oProject.User.TenderRights == PermissionLevel.Read)
            {
                this.lTenderLocked = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("tender_lock"));
            }
            else if (this.lToTender)
            {
                this.lTenderLocked = true;
            }
            else
            {
                this.lTenderLocked = false;
            }

            // A locked row can neither be edited nor have its sub article swapped, whatever the
            // earlier steps decided.
            if (this.lTenderLocked)
            {
                this.Editable = false;
                this.CanSwapArticleOnSub = false;
            }

            // Ordered / Planned real_existing_quantity
            if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("real_existing_quantity")) > 0)
            {
                this.ExistingQuantityIsReal = true;
                cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, XSharp.RT.Functions.AsString(oQuery.FieldGetByName("real_existing_quantity")) + " " + Languages.Language.GetLang("LANG_EXISTING"));
            }

            // Must run before the new-row check, because it also sets StatusIndex, cStatus and
            // possibly OfferedArticleID from the same row.
            this.LoadPurchase(oQuery);

            // NEW
            if (oQuery.FieldGetByName("quantity_id") == __Usual._NIL) // NEW OCCURRENCE
            {
                // If NEW, it may not be edited
                this.Editable = false;
                this.lOccurrenceDataIsEditable = false;

                if (oQuery.FieldGetByName("agreement_quantity") != __Usual._NIL)
                {
                    cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_NEW_IN_AGREEMENT"));
                }
                else if (oQuery.FieldGetByName("addition_order_quantity") != __Usual._NIL)
                {
                    cFlags = Library_XSharp.Functions.AppendTextWithComma(cFlags, Languages.Language.GetLang("LANG_ADDTION_ORDER"));
                }
            }

            // Clears the base changed flag, including the one set by the ExistingQuantity setter
            // above.
            this.HasChanged = false; // Trigger
            // The flags are added after the status already held, so any cStatus text that
            // LoadPurchase set comes first.
            this.Status = Library_XSharp.Functions.AppendTextWithComma(this.Status, cFlags);

            return true;
        }

        /// <summary>
        /// Picks the first stage that matches, in this order: 10 delivered, 11 in consignation, 6
        /// addition order, 5 ordered, 4 agreement, 2 tender. If nothing matches, the index stays at
        /// 1.
        /// </summary>
        private void LoadPurchase(SQLQuery oQuery)
        {
            this.StatusIndex = 1;

            // Delivered needs at least one order, so a row that was never ordered (zero against
            // zero) goes on to the earlier stages.
            var nOrderCount = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("order_count"));
            // Example: 3 orders and 3 consignations give 10. 3 orders and 1 consignation fall
            // through to 11 below. 0 orders skip this check entirely.
            if (nOrderCount > 0 && nOrderCount == Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")))
            {
                this.StatusIndex = 10;
                return;
            }

            if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("consignation_count")) > 0)
            {
                this.StatusIndex = 11;
                // The status text is the received quantity followed by "in consignation".
                this.cStatus = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("received_quantity")) + " " + Languages.Language.GetLang("LANG_IN") + " " + XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_CONSIGNATION"));
                return;
            }

            if (oQuery.FieldGetByName("addition_order_quantity") != __Usual._NIL)
            {
                this.StatusIndex = 6;
                this.OfferedArticleID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id"));
                return;
            }

            if (oQuery.FieldGetByName("ordered_quantity") != __Usual._NIL)
            {
                this.StatusIndex = 5;
                return;
            }

            if (oQuery.FieldGetByName("agreement_quantity") != __Usual._NIL)  //  ""AGREEMENT""
            {
                this.StatusIndex = 4;
                this.OfferedArticleID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("offered_article_id"));

                // An option quantity above zero is added to the status text, for example "2 in
                // option".
                if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("agreement_quantity_option")) > 0)
                {
                    this.cStatus = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("agreement_quantity_option")) + " " + Languages.Language.GetLang("LANG_IN") + " " + XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_OPTION"));
                }

                return;
            }

            // The tender stage sets no offered article, unlike the addition-order and agreement
            // stages.
            if (oQuery.FieldGetByName("tender_quantity") != __Usual._NIL)  //  ""FOR TENDER""
            {
                this.StatusIndex = 2;
                if (Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("tender_quantity_option")) > 0)
                {
                    this.cStatus = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("tender_quantity_option")) + " " + Languages.Language.GetLang("LANG_IN") + " " + XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_OPTION"));
                }

                return;
            }
        }

        /// <summary>
        /// Saves the occurrence row but leaves field data to a manager held elsewhere.
        /// </summary>
        public virtual bool SaveSkipOccurrenceData()
        {
            return this.DoSave(false);
        }

        public override bool Save()
        {
            return this.DoSave(true);
        }

        /// <summary>
        /// Returns false as soon as any SQL statement fails. In that case lNew and lHasChanged stay
        /// set, so a later call can try again.
        /// </summary>
        private bool DoSave(bool lSaveOccurrenceData)
        {
            // @param lSaveOccurrenceData		TRUE  = save normally,
            //									FALSE = skip saving OccurrenceFieldDataManager (i.e external manager class)

            SQLQuery oQuery;
            bool lResult = false;

            // Read-only rows from a standard room or a sub article are handled here and never
            // reach the inserts and updates below. Read-only rows of any other kind fall through.
            if (!this.Editable)
            {
                if (this.FromStandardRoom || this.SubArticle)
                {
                    // Only the article can change, on the shared occurrence row, and only when
                    // swapping is allowed and the row has changed.
                    if (!this.Editable && this.SubArticle && this.CanSwapArticleOnSub && this.lHasChanged)
                    {
                        oQuery = new SQLQuery("UPDATE occurrence SET article_id=? WHERE occurrence_id = ? ", new __Array(new __Usual[] { this.Article.ID, nOccurrenceID }), false);
                        if (!oQuery.Success)
                        {
                            oQuery.Close();
                            return false;
                        }

                        oQuery.Close();
                    }

                    // Without a manager, which means oItem is empty, nothing more is saved and the
                    // result counts as success.
                    if (XSharp.RT.Functions.Empty(OccurrenceFieldDataManager))
                    {
                        return true; // mainly prevents DoSave to spin forever on "changes"; will anyway fail since loading occurrences to FieldDataManager is incomplete on per Occurrence basis
                    }

                    // When lSaveOccurrenceData is false, lResult keeps its starting value of
                    // false. In that case this branch returns false even if the article update
                    // succeeded.
                    if (lSaveOccurrenceData)
                    {
                        SaveResult ret = OccurrenceFieldDataManager.SaveOptimized();
                        // NO_CHANGES counts as success together with SAVE_SUCCESS; any other
                        // SaveResult makes this read-only branch report failure.
                        lResult = ret == SaveResult.NO_CHANGES || ret == SaveResult.SAVE_SUCCESS;
                    }

                    // This branch returns before the flags at the end are reset.
                    return lResult;
                }
            }

            // New rows are inserted whatever their Editable value. The second array passed to
            // SQLQuery holds one flag for each of the ten parameters.
            if (lNew)
            {
                oQuery = new SQLQuery("INSERT INTO occurrence (room_id, article_id, quantity, existing_quantity, comment, owner, priority, equipment_list_type_id, category_id, project_id) VALUES (?,?,?,?,?,?,?,?,?, ?) RETURNING quantity_id, occurrence_id", new __Array(new __Usual[] { oOccursIn.ID, this.Article.ID, this.nQuantity, this.nExistingQuantity, this.cComment, this.cOwner, this.cPriority, oListType.Id, this.nEquipmentListCategoryId, this.oProject.Id }), new __Array(new __Usual[] { false, false, false, false, true, true, false, false, true, false }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                // FieldGet(1) and FieldGet(2) follow the RETURNING order: quantity_id, then
                // occurrence_id.
                this.nID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1));
                this.nOccurrenceID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(2));

                oQuery.Close();

                // reinitates OccurrenceFieldDataManager when got new occurrence data id
                // (occurrenceFieldData row insertation is applied only after save when needed, see OccurrenceFieldDataManager:FieldData access)
                // Instance is created anyway, so this is fast (shouldn't contain any data anyway at this point)
                OccurrenceFieldDataManager.ReInitializeSettings(this);
            }
            else if (lDeleted && this.Editable)
            {
                // A row without a stored id cannot be deleted. An error box is shown and false is
                // returned.
                if (XSharp.RT.Functions.Empty(this.nID))
                {
                    new VO.ErrorBox(__Usual._NIL, Languages.Language.GetLang("LANG_COULD_NOT_DELETE_OCCURRENCE")).Show();
                    return false;
                }

                // Editable standard-room rows are deleted from occurrence by quantity id, room and
                // article. Other rows are deleted from article_room_quantity by quantity id only.
                if (this.Editable && this.FromStandardRoom)
                {
                    oQuery = new SQLQuery("DELETE FROM occurrence WHERE quantity_id=? AND room_id=? AND article_id=?", new __Array(new __Usual[] { this.nID, oOccursIn.ID, this.Article.ID }));
                }
                else
                {
                    oQuery = new SQLQuery("DELETE FROM article_room_quantity WHERE quantity_id=?", new __Array(new __Usual[] { this.nID }));
                }

                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
            }
            else if (lHasChanged && this.Editable)
            {
                // The same split applies to updates: standard-room rows are keyed by occurrence
                // id, and others by quantity id in article_room_quantity.
                if (this.Editable && this.FromStandardRoom)
                {
                    oQuery = new SQLQuery("UPDATE occurrence SET article_id=?, quantity=?, existing_quantity=?, comment=?, owner=?, priority=?, category_id=? WHERE occurrence_id = ? ", new __Array(new __Usual[] { this.Article.ID, this.nQuantity, this.nExistingQuantity, this.cComment, this.cOwner, this.cPriority, this.nEquipmentListCategoryId, nOccurrenceID }), new __Array(new __Usual[] { false, false, false, true, true, true, true, false }));
                }
                else
                {
                    oQuery = new SQLQuery("UPDATE article_room_quantity SET article_id=?, quantity=?, existing_quantity=?, comment=?, owner=?, priority=?, category_id=? WHERE quantity_id=?", new __Array(new __Usual[] { this.Article.ID, this.nQuantity, this.nExistingQuantity, this.cComment, this.cOwner, this.cPriority, this.nEquipmentListCategoryId, this.nID }), new __Array(new __Usual[] { false, false, false, true, true, true, true, false }));
                }

                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
            }

            // Field data is skipped for deleted rows. A result other than NO_CHANGES or
            // SAVE_SUCCESS fails the save before the flags are cleared.
            if (lSaveOccurrenceData && !lDeleted && !XSharp.RT.Functions.Empty(OccurrenceFieldDataManager))
            {
                SaveResult ret = OccurrenceFieldDataManager.SaveOptimized();
                if (!(ret == SaveResult.NO_CHANGES || ret == SaveResult.SAVE_SUCCESS))
                {
                    return false;
                }
            }

            // FALSE out unsaved flags only when really save in DB or when no save of OccurrenceFieldDataManager required
            this.lNew = false;
            // Reached after an insert, delete, update or no-op whose field data (if any) saved.
            // After this, HasChanged reflects only the manager.
            this.lHasChanged = false;

            return true;
        }

        /** Lazy instanced occurrence field data settings manager; internal data use
         */
        public virtual ArticleOccurrenceFieldDataManager OccurrenceFieldDataManager
        {
            // Created only while oItem is set. Otherwise it returns null, and HasChanged and
            // DoSave treat that as having no field data.
            get
            {
                // When a new occurrence is saved the manager must be reinitialized with the new occurrence id
                // -> See DoSave() method.
                if (XSharp.RT.Functions.Empty(oOccurrenceFieldDataManager) && !XSharp.RT.Functions.Empty(oItem))
                {
                    // The manager is built for the item's project and pointed back at this
                    // occurrence through Item.
                    oOccurrenceFieldDataManager = new ArticleOccurrenceFieldDataManager(oItem.Project);
                    oOccurrenceFieldDataManager.Item = this;
                }

                return oOccurrenceFieldDataManager;
            }
        }
    }

    /**  Standard room occurrence class
     */
    public class StandardRoomArticleOccurrence : AbstractRoomArticleOccurrence
    {
        /// <summary>
        /// Standard room occurrences have no field-data manager, existing quantity or permission
        /// logic; Save writes straight to article_std_room_quantity.
        /// </summary>
        public StandardRoomArticleOccurrence(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType oListType, Project oProject)
            : base(oItem, oOccursIn, oListType, oProject)
        {
        }

        /// <summary>
        /// Unlike DoSave, this method checks neither Editable nor permissions. Whichever of new,
        /// deleted or changed comes first decides the single statement run.
        /// </summary>
        public override bool Save()
        {
            SQLQuery oQuery;

            if (lNew)
            {
                // The id is taken from the sequence before the insert, because the INSERT has no
                // RETURNING clause.
                oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "article_room_quantity_seq" }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                this.nID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1));

                oQuery.Close();

                // The second array holds one flag for each of the nine parameters. Existing
                // quantity is not stored for standard rooms.
                oQuery = new SQLQuery("INSERT INTO article_std_room_quantity (quantity_id, room_id, article_id, quantity, comment, owner, priority, equipment_list_type_id, category_id) VALUES (?,?,?,?,?,?,?,?,?)", new __Array(new __Usual[] { nID, oOccursIn.ID, this.Article.ID, this.nQuantity, this.cComment, this.cOwner, this.cPriority, oListType.Id, this.nEquipmentListCategoryId }), new __Array(new __Usual[] { false, false, false, false, true, true, false, false, true }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
            }
            else if (lDeleted)
            {
                // Deletion is keyed only by quantity_id.
                oQuery = new SQLQuery("DELETE FROM article_std_room_quantity WHERE quantity_id=?", new __Array(new __Usual[] { this.nID }));

                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
            }
            else if (lHasChanged)
            {
                // Updates the same columns as the insert, apart from the id and list type, and is
                // keyed by nID.
                oQuery = new SQLQuery("UPDATE article_std_room_quantity SET article_id=?, quantity=?, comment=?, owner=?, priority=?, category_id=? WHERE quantity_id=?", new __Array(new __Usual[] { this.Article.ID, this.nQuantity, this.cComment, this.cOwner, this.cPriority, this.nEquipmentListCategoryId, this.nID }), new __Array(new __Usual[] { false, false, true, true, true, true, false }));
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }

                oQuery.Close();
            }

            // Reached only when no statement failed. A failure returns early with the flags still
            // set.
            this.lNew = false;
            this.lHasChanged = false;

            return true;
        }

        /// <summary>
        /// Works like the RoomArticleOccurrence version, but keys on nID. It also neither copies
        /// FromStandardRoom nor IsDerived from the element it finds.
        /// </summary>
        public virtual string GetSubOrderString(string cInput, __Array aOccurrence)
        {
            string cOut;
            int nPos;

            // The element searched for must have an ID equal to this object's own nID, and must
            // not itself be a sub article.
            int pid = this.nID;

            cOut = XSharp.Core.Functions.AllTrim(this.ArticleNumber) + this.nID.ToString();

            if (!XSharp.RT.Functions.Empty(cInput))
            {
                cOut = cOut + "#" + cInput;
            }

            if (this.SubArticle)
            {
                // x = Occurrence class
                nPos = -1;
                int nLen = (int)XSharp.RT.Functions.ALen(aOccurrence);
                for (int i = 0; i < nLen; i++)
                {
                    object x = __Usual.ToObject(aOccurrence[i]);
                    // Each element must expose ID and SubArticle. The SubArticle value is cast to
                    // bool, and the first match wins.
                    if (XSharp.RT.Functions.IVarGet(x, "ID") == pid && !(bool)XSharp.RT.Functions.IVarGet(x, "SubArticle"))
                    {
                        nPos = i;
                        break;
                    }
                }

                if (nPos >= 0)
                {
                    return ((StandardRoomArticleOccurrence)__Usual.ToObject(aOccurrence[nPos])).GetSubOrderString(cOut, aOccurrence);
                }
            }

            return cOut;
        }
    }
}
