/*
 * Adapts the modelled instance repository to the occurrence-based instance manager. A lookup by id
 * unwraps the stored container to its external occurrence. A lookup by external id strings pairs
 * each string with the matching instance id.
 */
namespace Integration.Ifc.Importer.Services
{
    using System.Collections.Generic;
    using System.Linq;

    using Integration.Concepts.Components.Chain.Services;
    using Integration.Concepts.Components.Concepts;
    using Integration.Concepts.Components.Loading.Modelled;

    using Integration.Concepts.ExternalDataSources.Occurrences;

    using Integration.Concepts.Model;

    public class IfcModelledInstancesManager : IInstancesManager<IExternalOccurrence>
    {
        private readonly IModelledInstancesRepository<IModelledInstanceContainer> repository;

        public IfcModelledInstancesManager(IModelledInstancesRepository<IModelledInstanceContainer> repository)
        {
            this.repository = repository;
        }

        IExternalOccurrence? IInstancesManager<IExternalOccurrence>.GetById(ModelledInstanceId id)
        {
            // Expects every container the repository returns to be a ModelledIfcInstanceContainer,
            // because only that type exposes Native. Any other type fails the cast.
            return ((ModelledIfcInstanceContainer)this.repository.GetByID(id)).Native;
        }

        public IEnumerable<KeyValuePair<string, ModelledInstanceId>> GetByExtIds(IEnumerable<string> extIds)
        {
            // Each string is wrapped as an instance external id. Each result is keyed by
            // RelatedTo.Value, the external id string, so callers can map their input back to the
            // id.
            return this.repository.GetByExtIds(extIds.Select(extId => new ModelledInstanceExtId { Value = extId })).Select(
                x => new KeyValuePair<string, ModelledInstanceId>(x.RelatedTo.Value, x.Item.Id));
        }
    }
}
