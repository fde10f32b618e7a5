/*
 * Resolves modelled systems through the system repository. External id strings become system ids,
 * and a system id becomes its external system. The id lookup returns null when the repository
 * finds nothing.
 */
namespace Integration.Ifc.Systems
{
    using System.Collections.Generic;
    using System.Linq;

    using Integration.Concepts.Components.Chain.Services;
    using Integration.Concepts.Components.Concepts;
    using Integration.Concepts.Components.Loading.Modelled;

    using Integration.Ifc.Importer;

    using Integration.Concepts.Model;

    public class IfcModelledSystemsManager : IModelledSystemsManager
    {
        private readonly IModelledSystemsRepository<IModelledSystemContainer> repository;

        public IfcModelledSystemsManager(IModelledSystemsRepository<IModelledSystemContainer> repository)
        {
            this.repository = repository;
        }

        public IEnumerable<ModelledSystemId> GetByExtIds(IEnumerable<string> extIds)
        {
            // The external id values are passed to GetByUniqueIds. Only the ids are returned, with
            // no pairing back to the input strings.
            return this.repository.GetByUniqueIds(extIds.Select(extId => new ModelledSystemExtId { Value = extId }))
                .Select(x => x.Id);
        }

        public IExternalItem? GetByID(ModelledSystemId id)
        {
            var result = this.repository.GetByID(id);

            if (result == null)
            {
                return null;
            }

            // Expects the stored container to be a ModelledIfcSystemContainer so its
            // ExternalSystem can be returned. Any other type fails the cast.
            return ((ModelledIfcSystemContainer)result).ExternalSystem;
        }
    }
}
