using Domain;
using Infrastructure.ORM;
using Integration.Concepts.Syntax;

namespace Desktop.Common.CommonDialogs
{
    /// <summary>The shared article dialogs (choosing articles) that article views open.</summary>
    public interface ICommonArticleDialogs
    {
        /// <summary>One article the user may at least read, of those the filter (if given) reads.</summary>
        SelectSingleEntityResultSet<Article> SelectSingleArticleWithReadPermission(Maybe<DbFilter> filter);
    }
}
