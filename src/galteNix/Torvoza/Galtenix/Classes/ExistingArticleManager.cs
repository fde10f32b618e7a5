/*
 * Reads existing-equipment data for the manager's project from SQL. Levels and Status fill cached
 * arrays on first read: Levels is per project and ordered by no, while Status is read for every
 * project. GetAll turns each joined row into an ExistingArticle, GetNoItems counts the rows, and
 * ShowLog opens a log view for a single item. A failed query closes the query and returns null, or
 * 0 for the count.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using XSharp.Internal;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

#nullable enable
namespace Torvoza.Galtenix.Classes
{
    public class ExistingArticleManager: OldManager
    {
        /// <summary>
        /// Caches filled by Status and Levels. An array with no elements counts as empty, so an
        /// empty result is queried again on the next read.
        /// </summary>
        protected __Usual aStatus;
        protected __Usual aLevels;

        public ExistingArticleManager(Project oProject) : base(oProject)
        {
        }

        public virtual __Array? Levels
        {
            get
            {
                if (Empty(aLevels))
                {
                    // The cache is assigned before the query runs. If the query fails, it stays an
                    // empty array, so the next read tries again.
                    aLevels = new __Array();
                    var oQ = new SQLQuery("SELECT name FROM article_existing_equipment_level WHERE project_id=? ORDER BY no", new __Array { oProject.Number });
                    if (!oQ.Success)
                    {
                        oQ.Close();
                        return null;
                    }
                    
                    while (!oQ.EOF)
                    {
                        AAdd((__Array) __Usual.ToObject(aLevels), AsString(oQ.FieldGet(1)));
                        oQ.Skip(1);
                    }
                    oQ.Close();
                }
                return (__Array) __Usual.ToObject(aLevels);
            }
        }

        public virtual __Array Status
        {
            get
            {
                if (Empty(aStatus))
                {
                    aStatus = new __Array();
                    
                    var oQ = new SQLQuery("SELECT name FROM article_existing_equipment_status", new __Array {});
                    
                    if (!oQ.Success)
                    {
                        oQ.Close();
                        // Returns null on failure even though the property type is not nullable.
                        return null!;
                    }
                    
                    while (!oQ.EOF)
                    {
                        AAdd((__Array) __Usual.ToObject(aStatus), AsString(oQ.FieldGetByName("name")));
                        oQ.Skip(1);
                    }
                    oQ.Close();
                }

                return (__Array) __Usual.ToObject(aStatus);
            }
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual __Array? GetAll(params __Usual[] aParams)
        {
            var aArticles = new __Array();

            // The article name, price and function number come from the linked article and the
            // room fields from the linked room. Both joins are LEFT, so equipment with no room or
            // article is still listed, and image_count counts the item's images per row.
            var cQuery =
                "SELECT e.*, (SELECT count(*) FROM existing_article_image WHERE existing_article_id=e.id) as image_count, e.created, r.name AS room_name, r.room_func_no, r.arcitect_no, r.user_room_no, a.article_func_no, a.name AS to_article_name, a.price as to_article_price " +
                " FROM article_existing_equipment e " +
                " LEFT JOIN room r ON e.room_id=r.id "+
                " LEFT JOIN article a USING (article_id) " +
                " WHERE project_id = ? "
                + " ORDER BY article_name;";
            
            var oQ = new SQLQuery(cQuery, new __Array {oProject.Number});
            if (!oQ.Success)
            {
                oQ.Close();
                return null;
            }

            while (!oQ.EOF)
            {
                // Each ExistingArticle is built from the query at its current row, so it must be
                // created before Skip.
                var oEA = new ExistingArticle(oProject, __Usual._NIL, oQ);
                AAdd(aArticles, oEA);
                oQ.Skip(1);
            }

            oQ.Close();
            // No rows give an empty array, which differs from the null returned when the query
            // fails.
            return aArticles;
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual int GetNoItems(params __Usual[] aParams)
        {
            var oQ = new SQLQuery("SELECT count(*) FROM article_existing_equipment WHERE project_id=?", new __Array {oProject.Number});
            if (!oQ.Success)
            {
                oQ.Close();
                // A failed query gives 0, the same value as a project with no equipment.
                return 0;
            }

            var cResult = (int)oQ.FieldGet(1);
            oQ.Close();
            return cResult;
        }

        public virtual void ShowLog(ExistingArticle oEA)
        {
            // A null item opens nothing.
            if (oEA == null)
                return;

            var oLogView = new LogViewWindowItem(GetWpfMainWindowHandler()!, oProject, (__Usual) "ENUM_LOG_VIEW_TYPE_EXISTING_EQUIPMENT", (__Usual) oEA);

            oLogView.Show();
        }
    }
}
