namespace Integration.Concepts.Components.InitialState
{
    using System.Collections.Generic;
    using Areas.Articles;
    using Areas.BaseEquipment;
    using Areas.Engines;
    using Areas.Filters;
    using Systems;

    /// <summary>
    /// Interface to compounds import data
    /// </summary>
    public interface IImportState
    {
        /// <summary>
        /// Articles to import
        /// </summary>
        IEnumerable<ArticleToImport> ArticlesToImport { get; }

        /// <summary>
        /// Components which represent base equipment for modelled components
        /// </summary>
        IEnumerable<ComponentToImport> BaseComponentsToImports { get; }

        /// <summary>
        /// Modelled systems to import
        /// </summary>
        IEnumerable<SystemToImport> SystemsToImport { get; }

        /// <summary>
        /// Modelled components to import
        /// </summary>
        IEnumerable<ComponentToImport> ComponentsToImport { get; }
    }
}
