/*
 * Edits the evaluation criteria of one tender article, each a criteria text with a numeric weight,
 * through a table-editor dialog. InitializeSettings stores the tender article in oTA and sets the
 * table, columns, row filter and buttons, so it must run before any edit method uses oTA. Add
 * builds a parameterised INSERT from the edited values plus the tender and article IDs. Copy,
 * CopyStandard and CopyTo call database functions that copy criteria between articles, and Copy
 * and CopyStandard then refresh the list. EndDialog checks that the weights sum to at least 1
 * before raising DialogClosingEvent and closing.
 */
using System;
using XSharp;
using XSharp.RT;
using VO;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;
using Languages;
using Desktop.Common.Dialogs.Legacy;
using static XSharp.RT.Functions;

namespace galteNix
{
    /// <summary>
    /// Dialog over tender_article_evaluation_matrix_criteria rows filtered to the current tender
    /// and article.
    /// </summary>
    public class ChangeEvaluationMatrixDialog : TableEditorDialog, IVulcanDialog
    {
        /// <summary>
        /// Tender article whose criteria are edited; every query in this class takes its ID and its
        /// tender's ID from here.
        /// </summary>
        protected TenderArticle oTA;

        /// <summary>ChangeEvaluationMatrixDialog(oOwner, oProject, oTenderArticle): the criteria of the tender article.</summary>
        public ChangeEvaluationMatrixDialog(object oOwner, Project oProject, DBItem oItem) : base(oOwner, oProject, oItem)
        {
        }

        #region PROPERTIES
        /// <summary>
        /// Raised by EndDialog with nResult just before the base dialog closes.
        /// </summary>
        public virtual EventHandler<int> DialogClosingEvent { get; set; }

        public virtual void Focus()
        {
            this.SetFocus();
        }

        public virtual IntPtr GetHandle()
        {
            return (IntPtr)this.Handle();
        }

        public virtual string GetCaption()
        {
            return this.Caption;
        }
        #endregion

        #region Edit methods
        /// <inheritdoc/>
        public override void Add(params __Usual[] a)
        {
            DynamicGUIDialog oChangeDialog;
            string cStatement = "";

            // Column names, types and widths come from the arrays filled in InitializeSettings.
            oChangeDialog = new DynamicGUIDialog(new __Usual(this), 1,
                Language.GetLang("LANG_ADD"), aListViewColumNames, aColumnTypes, (__Array)null, true,
                aColumnWidth);

            oChangeDialog.Show();

            // Rows are inserted only when the dialog result is 1.
            if (oChangeDialog.Result == 1)
            {
                // With fields criteria and weight, the first loop adds "criteria, ", and the last
                // field is appended after the loop. This gives " (criteria, weight, tender_id,
                // article_id) VALUES (".
                cStatement = " (";

                uint n = 1;
                for (; n <= ALen(aListViewColumFields) - 1; n++)
                {
                    cStatement = (string)(cStatement + aListViewColumFields[(int)n - 1] + ", ");
                }

                cStatement = (string)(cStatement + aListViewColumFields[(int)n - 1] + ", tender_id, article_id) VALUES (");

                // ALen-1 placeholders plus three more give one per field plus the two IDs; two
                // fields give "?, ?,?,?", which is four.
                for (n = 1; n <= ALen(aListViewColumFields) - 1; n++)
                {
                    cStatement += "?, ";
                }

                cStatement += "?,?,?)";

                __Array oValues = oChangeDialog.Values;

                // Make sure that weight is between 0-1
                if (oValues[1] < 0 || oValues[1] > 1)
                {
                    new ErrorBox(new __Usual(this), Language.GetLang("LANG_WEIGHT_BETWEEN_0_1")).Show();
                    return;
                }

                // Appended in the same order as tender_id, article_id in the column list.
                AAdd(oValues, oTA.Tender.ID);
                AAdd(oValues, oTA.ID);
                SQLQuery oQ = new SQLQuery("INSERT INTO " + cTableName + cStatement, oValues, false);
                oQ.Close();
                this.RefreshListView();
            }
        }

        public virtual void Copy(params __Usual[] a)
        {
            SQLQuery oQ;
            ListSelectorDialog oListSelector;

            // Lists tender articles from all tenders that already have at least one criterion, so
            // only those can be picked as a source.
            oQ = new SQLQuery("SELECT t.name as tender_name, ta.name, a.article_func_no, ta.tender_id, ta.article_id " +
                              "FROM tender_article ta, tender t, article a " +
                              "WHERE ta.tender_id=t.tender_id AND " +
                                  "ta.article_id=a.article_id AND " +
                                  "EXISTS (SELECT * FROM tender_article_evaluation_matrix_criteria e WHERE ta.tender_id=e.tender_id AND ta.article_id=e.article_id)" +
                              " ORDER BY t.name, a.article_func_no;", null, false);

            if (oQ.Success)
            {
                oListSelector = new ListSelectorDialog(new __Usual(this), new __Usual(oProject));
                oListSelector.ListViewColumFields = new __Array(new __Usual[] { "tender_name", "article_func_no", "name", "tender_id", "article_id" });
                oListSelector.ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_TENDER"), Language.GetLang("LANG_ARTICLE_NO"), Language.GetLang("LANG_NAME"), "", "" });
                // The ID columns have width 0, so they are hidden but GetValue can still read
                // them.
                oListSelector.ListViewColumWidth = new __Array(new __Usual[] { 10, 8, 10, 0, 0 });
                oListSelector.BuildListView();
                oListSelector.FillListView(oQ);
                oQ.Close();
                oListSelector.Show(3);
            }
            else
            {
                oQ.Close();
                return;
            }

            // oListSelector is only reached here after a successful query, because the failure
            // branch returns.
            if (oListSelector.Result == 1)
            {
                ListViewItem oSelectedItem = oListSelector.GetSelectedItem;

                if (!Empty(oSelectedItem))
                {
                    // Passes the selected row's article and tender IDs, turned from text with Val,
                    // then the current article and tender IDs.
                    oQ = new SQLQuery("SELECT copy_evaluation_matrix(?,?,?,?)", new __Array(new __Usual[] {
                        Val((string)oSelectedItem.GetValue(f._article_id)), Val((string)oSelectedItem.GetValue(f._tender_id)),
                        oTA.ID, oTA.Tender.ID }), false);

                    oQ.Close();

                    this.RefreshListView();
                }
            }
        }

        /// <inheritdoc/>
        public virtual void CopyStandard(params __Usual[] a)
        {
            // The list is refreshed only on success, but the query is closed in either case.
            SQLQuery oQ = new SQLQuery("SELECT copy_standard_evaluation_matrix(?,?)", new __Array(new __Usual[] { oTA.ID, oTA.Tender.ID }), false);
            if (oQ.Success)
            {
                this.RefreshListView();
            }
            oQ.Close();
        }

        /// <inheritdoc/>
        public virtual void CopyTo(params __Usual[] a)
        {
            SQLQuery oQ;
            ListSelectorDialog oListSelector;

            // Offers the other articles of the same tender, excluding the current one.
            oQ = new SQLQuery("SELECT article_func_no, ta.name, ta.article_id FROM tender_article ta join article using (article_id) WHERE ta.tender_id=? AND article_id != ?",
                new __Array(new __Usual[] { oTA.Tender.ID, oTA.ID }), false);

            if (!oQ.Success)
            {
                oQ.Close();
                return;
            }

            oListSelector = new ListSelectorDialog(new __Usual(this), new __Usual(oProject), 300, 400);
            oListSelector.Caption = Language.GetLang("LANG_REPORT_TENDER_ARTICLES");
            // Check boxes allow several targets; GetSelectedValues returns the article_id of each
            // checked row.
            oListSelector.CheckBoxes = true;
            oListSelector.ListViewColumFields = new __Array(new __Usual[] { "article_func_no", "name", "article_id" });
            oListSelector.ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_ARTICLE_NO"), Language.GetLang("LANG_NAME"), "" });
            oListSelector.ListViewColumWidth = new __Array(new __Usual[] { 10, 15, 0 });
            oListSelector.BuildListView();
            oListSelector.FillListView(oQ);
            oQ.Close();
            oListSelector.Show(3);

            if (oListSelector.Result == 1)
            {
                __Array oArticles;
                uint nLen;

                oArticles = oListSelector.GetSelectedValues(f._article_id);
                nLen = ALen(oArticles);

                for (uint n = 1; n <= nLen; n++)
                {
                    // Entries whose article ID converts to an empty value are skipped.
                    if (!Empty(Val((string)oArticles[(int)n - 1])))
                    {
                        // The argument order is the reverse of Copy: the current article and
                        // tender come first, then the selected article with the same tender ID. No
                        // refresh follows, since the current article's rows are unchanged.
                        oQ = new SQLQuery("SELECT copy_evaluation_matrix(?,?,?,?)", new __Array(new __Usual[] { oTA.ID, oTA.Tender.ID, Val((string)oArticles[(int)n - 1]), oTA.Tender.ID }), false);
                        oQ.Close();
                    }
                }
            }
        }

        public override __Usual EndDialog(params __Usual[] a)
        {
            // The first argument, or NIL, is passed on to base.EndDialog.
            __Usual n = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
            EventHandler<int> oDialogClosingEvent = this.DialogClosingEvent;

            // Sums the weights of the current article's criteria. With no rows the sum is null,
            // which counts as empty.
            SQLQuery oQ = new SQLQuery("SELECT sum(weight) FROM tender_article_evaluation_matrix_criteria WHERE article_id=? AND tender_id=?",
                new __Array(new __Usual[] { oTA.ID, oTA.Tender.ID }), false);

            if (oQ.Success)
            {
                // An empty sum or one below 1 asks for confirmation. For example, weights 0.4 and
                // 0.5 give 0.9 and trigger the prompt, while a sum above 1 closes without asking.
                // If the query fails, the check is skipped.
                if (Empty(oQ.FieldGet(1)) || oQ.FieldGetDecimal(1) < 1)
                {
                    // Answering no keeps the dialog open and returns before the event is raised.
                    if (!Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_CONFIRM"), Language.GetLang("LANG_ERROR_EVALUTION_WEIGHT_TO_LOW"), this))
                    {
                        oQ.Close();
                        return __Usual._NIL;
                    }
                }
            }

            oQ.Close();

            int dialogResult;
            dialogResult = this.nResult;
            if (oDialogClosingEvent != null)
            {
                // Listeners get the result before base.EndDialog runs.
                oDialogClosingEvent(this, dialogResult);
            }
            base.EndDialog(n);

            return __Usual._NIL;
        }
        #endregion

        /// <inheritdoc/>
        protected override void InitializeSettings(DBItem oItem)
        {
            // Every later query reads oTA, so this assignment must come first.
            oTA = (TenderArticle)(object)oItem;

            cTableName = "tender_article_evaluation_matrix_criteria";
            aListViewColumFields = new __Array(new __Usual[] { "criteria", "weight" });
            aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_CRITERIA"), Language.GetLang("LANG_WEIGHT") });
            aListViewColumWidth = new __Array(new __Usual[] { 15, 10 });
            aListViewColumType = new __Array(new __Usual[] { "", "N", "" });
            aColumnTypes = new __Array(new __Usual[] { "C", "N" });
            // Holds a WHERE clause that limits rows to the current tender and article, with the
            // IDs written in as text.
            cOrderField = " WHERE tender_id=" + AsString(oTA.Tender.ID) + " AND article_id=" + AsString(oTA.ID);
            aColumnWidth = new __Array(new __Usual[] { 250, 50 });

            // Each entry pairs an action symbol with its localized button caption.
            aButtons = new __Array(new __Usual[] {
                new __Array(new __Usual[] { f._add, Language.GetLang("LANG_NEW") }),
                new __Array(new __Usual[] { f._remove, Language.GetLang("LANG_DELETE") }),
                new __Array(new __Usual[] { f._properties, Language.GetLang("LANG_EDIT") }),
                new __Array(new __Usual[] { f._copystandard, Language.GetLang("LANG_COPY_FROM_STANDARD") }),
                new __Array(new __Usual[] { f._copyto, Language.GetLang("LANG_COPY_TO") }),
                new __Array(new __Usual[] { f._copy, Language.GetLang("LANG_COPY_FROM_ARTICLE") }),
                new __Array(new __Usual[] { f._enddialog, Language.GetLang("LANG_CLOSE") }) });
        }
    }
}
