/*
 * Imports a room function number column that places each imported existing article in a room where
 * its article already occurs, using that occurrence's quantity. It depends on the
 * ArticleImportAttribute passed to it, both to validate the column setup and to read the article
 * already assigned to the record.
 */
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

public class RoomImportAttribute : SimpleImportAttribute
{
    protected ArticleImportAttribute oArticleAttrib;

    /// <summary>The room function number column; it places the article of oArticleAttrib's column in that room.</summary>
    public RoomImportAttribute(string cName, Project oProject, ArticleImportAttribute oArticleAttrib) : base(cName, f._room, "C", oProject)
    {
        this.oArticleAttrib = oArticleAttrib;
    }
    /// <summary>
    /// The room column is valid only if its own column is valid and the article column is both
    /// included and valid. Otherwise the article column is marked in error; when the article column
    /// is excluded, its own check is skipped by short-circuit evaluation.
    /// </summary>
    public sealed override bool CheckIfDataColumnIsValid()
    {
        bool lOK;
        lOK = false;
        lOK = base.CheckIfDataColumnIsValid();
        if (!this.oArticleAttrib.IncludeInImport || !this.oArticleAttrib.CheckIfDataColumnIsValid())
        {
            this.oArticleAttrib.MarkError();
            lOK = false;
        }
        return lOK;
    }
    protected override bool DoImportData(DBItem oItem, XSharp.__Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
    {
        string cData;
        cData = "";
        cData = Library_XSharp.Functions.FromExcelToString(uValue);

        // An empty cell leaves the record unchanged and is not treated as an error.
        if (!XSharp.RT.Functions.Empty(cData))
        {
            if (!XSharp.RT.Functions.IsInstanceOfUsual(oItem, f._existingarticle))
            {
                Library_XSharp.Functions.DebugOutput("ERROR - item is not existing article", oItem);
                return false;
            }

            SQLQuery oSQLResult;
            Article oArticle;
            Room oRoom;
            ExistingArticle oEA;

            oEA = (ExistingArticle)oItem;
            oArticle = oEA.Article;
            // When no article was resolved, the missing-article error is logged here only if the
            // article cell itself is empty; in either case the row continues without a room.
            if (XSharp.RT.Functions.Empty(oArticle))
            {
                if (XSharp.RT.Functions.Empty(this.CurrentDataRow[this.oArticleAttrib.DataColInRow - 1]))
                {
                    oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ARTICLE_NOT_FOUND"));
                }
                return true;
            }

            oRoom = new Room(0, this.oProject, null, false);
            if (!oRoom.LoadFromFuncNo(cData))
            {
                oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ROOM_NOT_FOUND") + ": " + cData);
                return true;
            }

            // Finds the occurrences of this article in the chosen room, passing the room and
            // article IDs as query parameters.
            oSQLResult = new SQLQuery("SELECT room_id, room_func_no, Name, net, gross, priority, quantity_id, article_id, Status FROM article_occurence('room', ?) ao WHERE article_id = ? ORDER BY article_func_no", 
                new XSharp.__Array(new XSharp.__Usual[] { oRoom.ID, oArticle.ID }), false);

            // A failed query returns false, unlike the lookup misses above, which log and return
            // true.
            if (!oSQLResult.Success)
            {
                oSQLResult.Close();
                return false;
            }

            // More than one match logs a warning and uses the first row in article_func_no order;
            // no match logs an error and assigns no room.
            if (oSQLResult.RowCount != 1)
            {
                if (oSQLResult.RowCount > 1)
                {
                    oLogger.LogWarning(
                        Languages.Language.GetLang("LANG_COL")+ ": " + this.cDataCol + " " +
                    Library_XSharp.Functions.StringMergeArray(Languages.Language.GetLang("LANG_MULTIPLE_OPTIONS_FOR_EXISTING_QUANTITY_OCCURRENCE_CHOSE_RANDOM"), new XSharp.__Array(new XSharp.__Usual[] { oArticle.ArticleNumber, cData })));
                }
                else
                {
                    oLogger.LogErrCol(this, Library_XSharp.Functions.StringMergeArray(Languages.Language.GetLang("LANG_UNABLE_TO_FIND_OCCURRENCE"), new XSharp.__Array(new XSharp.__Usual[] { oArticle.ArticleNumber, cData })));
                    oSQLResult.Close();
                    return true;
                }
            }

            // A negative net quantity only produces a warning; the room is still assigned.
            if (Library_XSharp.Functions.FromDBToInt(oSQLResult.FieldGetByName("net")) < 0)
            {
                oLogger.LogWarning(Languages.Language.GetLang("LANG_COL") + ": " + this.cDataCol + " " + Library_XSharp.Functions.StringMergeArray(Languages.Language.GetLang("LANG_NEGATIVE_NET_QUANTITY_IN_OCCURRENCE"), new XSharp.__Array(new XSharp.__Usual[] { oArticle.ArticleNumber, cData })));
            }

            oEA.AssignRoom(oRoom.ID, (int)oSQLResult.FieldGetByName("quantity_id"));
            oSQLResult.Close();
        }
     
        return true;
    }
}
