namespace Integration.Concepts.Components.Loading.Modelled
{
    using System.Collections.Generic;
    using Concepts;

    /// <summary>
    /// Represents basic interface to query transfer model by ID of artifact DTO
    /// </summary>
    public interface IModelledArticlesLoader<out TNativeObject>
        where TNativeObject : IModelledArticleContainer
    {
        /// <summary>
        /// Loads artifacts DTOs from external system
        /// </summary>
        /// <param name="externalIds">ID of needed containers</param>
        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleExtId> externalIds);
    }
}
