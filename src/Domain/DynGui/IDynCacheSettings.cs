using System.Diagnostics.CodeAnalysis;

namespace Domain.DynGui
{
    public interface IDynCacheSettings
    {
        /// <summary>
        /// The query used to get the flags
        /// Should contain '{0}' which is replaced with the id for the
        /// PLIS row which the window is about, e.g. an article.
        /// </summary>
        string FlagQuery { [return: NotNull] get; }

        /// <summary>
        /// The query used ot get the groups
        /// Should contain '{0}' which is replaced with the id for the
        /// PLIS row which the window is about, e.g. an article.
        /// </summary>
        string GroupQuery { [return: NotNull] get; }

        /// <summary>
        /// The query used to get group elements
        /// Should contain '{0}' which is replaced with the id for the
        /// PLIS row which the window is about, e.g. an article.
        /// </summary>
        string GroupElementQuery { [return: NotNull] get; }

        /// <summary>
        /// The query used to get the fields
        /// Should contain '{0}' which is replaced with the id for the
        /// PLIS row which the window is about, e.g. an article.
        /// </summary>
        string FieldQuery { [return: NotNull] get; }

        /// <summary>
        /// Whether flags carry a Placement value that GetFlagsWithPlacement can filter on.
        /// </summary>
        bool UsePlacement { get; }

        /// <summary>
        /// Whether the loaded rows include an element type column.
        /// </summary>
        bool ContainsElementType { get; }
    }
}
