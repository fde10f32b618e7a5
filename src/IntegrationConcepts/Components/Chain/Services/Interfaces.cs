namespace Integration.Concepts.Components.Chain.Services
{
    using System.Collections.Generic;
    using Concepts;
    using Model;
    using KeyValuePair = System.Collections.Generic.KeyValuePair<string, Concepts.ModelledInstanceId>;

    /// <summary>
    /// Each returned pair maps an external id string to the ModelledInstanceId it resolved to. Ids
    /// that fail mapping or recognition are left out.
    /// </summary>
    public interface IInstancesManager
    {
        /// <summary>
        /// Loads instances by ids
        /// </summary>
        /// <param name="extIds">Collection of required extIds</param>
        /// <returns>Collection of loaded instances that have passed mapping and recognition algorithms</returns>
        IEnumerable<KeyValuePair> GetByExtIds(IEnumerable<string> extIds);
    }

    public interface IModelledArticlesManager
    {
        IExternalItem GetByID(ModelledArticleId id);
    }

    /// <summary>
    /// Translates external id strings into modelled system ids, and modelled system ids into
    /// external items.
    /// </summary>
    public interface IModelledSystemsManager
    {
        IExternalItem GetByID(ModelledSystemId id);
        IEnumerable<ModelledSystemId> GetByExtIds(IEnumerable<string> extIds);
    }

    /// <summary>
    /// Adds typed lookup of a single instance by its modelled id.
    /// </summary>
    public interface IInstancesManager<out TInstance> : IInstancesManager
    {
        TInstance GetById(ModelledInstanceId id);
    }
}
