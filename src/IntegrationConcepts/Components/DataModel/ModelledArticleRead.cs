/*
 * Holds a modelled article's unique id and label; the shared Empty instance has an empty id.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    public class ModelledArticleRead
    {
        public string UniqueId { get; set; }
        public string Label { get; set; }

        public static ModelledArticleRead Empty { get; } = new ModelledArticleRead { UniqueId = string.Empty };
    }
}
