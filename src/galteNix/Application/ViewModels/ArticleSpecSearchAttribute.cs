/*
 * Adds a search attribute that joins one article specification field, chosen from a field tree
 * dialog, as a separate aliased row source per field.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;

#nullable enable
    public partial class ArticleSpecSearchAttribute : DynamicFieldSearchAttribute 
    {
        public ArticleSpecSearchAttribute(Project oProject, string cName) : base(oProject, cName)
        {
        }

        public override string GetFromJoinClause(__Array aParams)
        {
            var cFieldNo = "";

            // The four numbers are added in the order of the four ? placeholders in the function
            // call below, so they must stay in this order.
            AAdd(aParams, oFieldCache.FlagNo);
            AAdd(aParams, oFieldCache.GroupNo);
            AAdd(aParams, oFieldCache.GroupElementNo);
            AAdd(aParams, oFieldCache.FieldNo);

            // The alias is the prefix followed by the four numbers separated by underscores, so
            // each selected field gets its own alias in the join.
            cFieldNo = JoinAlias;

            // The field's rows are joined to the article query on article_id under the per-field
            // alias.
            return "get_all_article_data(?,?,?,?) AS " + cFieldNo + " USING (article_id) ";
        }
        
        public override DynamicFieldSearchAttribute? GetSearchAttribute(Window oOwnerWin)
        {
            var oFieldTreeSelectorDialog = new ArticleSpecFieldTreeSelectorDialog(oOwnerWin, oProject);

            oFieldTreeSelectorDialog.Show((__Usual) 3);
            // A new attribute is returned only when the dialog ends with result 1 and a field was
            // chosen; otherwise the result is null.
            if ((int)oFieldTreeSelectorDialog.Result == 1 && !Empty(oFieldTreeSelectorDialog.SelectedFieldCache))
                return new ArticleSpecSearchAttribute(oProject, "")
                {
                    FieldCache = oFieldTreeSelectorDialog.SelectedFieldCache
                };

            return null;
        }
    }
