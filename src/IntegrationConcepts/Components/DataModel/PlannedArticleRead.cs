/*
 * Holds a planned article's label, existence flag and unique id; Empty is a shared instance with
 * an empty id and IsExisting false.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class PlannedArticleRead
    {
        public string Label { get; set; }
        public bool IsExisting { get; set; }
        public string UniqueId { get; set; }
        public static PlannedArticleRead Empty { get; } = new PlannedArticleRead { UniqueId = string.Empty, IsExisting = false };
    }
}
