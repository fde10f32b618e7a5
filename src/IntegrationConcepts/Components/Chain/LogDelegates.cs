using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.InitialState;

namespace Integration.Concepts.Components.Chain
{
    /// <summary>
    /// Helpers the request providers share.
    /// </summary>
    public static class LogDelegates
    {
        /// <summary>
        /// The modelled parent of a component for its requests: its modelled article, else its
        /// modelled system; empty when it has neither.
        /// </summary>
        public static IEnumerable<string> GetModelledArticleOrSystemIdFromComponentToImport(ComponentToImport component)
        {
            var parentId = !string.IsNullOrEmpty(component.ModelledArticleId) ? component.ModelledArticleId : component.ModelledSystemId;
            return string.IsNullOrEmpty(parentId) ? Enumerable.Empty<string>() : new[] { parentId };
        }
    }
}
