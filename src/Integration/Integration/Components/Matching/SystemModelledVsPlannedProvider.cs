/*
 * Pairs each selected modelled system with its linked planned system, loading both from the
 * repositories and matching them in memory by the modelled Id.
 */
using Infrastructure.Repository;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Matching
{
    public class SystemModelledVsPlannedProvider : ISystemModelledVsPlannedProvider<SystemModelledVsPlanned>
    {
        private readonly IModelledSystemsRepository repositoryModelled;
        private readonly IPlannedSystemsRepository repositoryPlanned;

        public SystemModelledVsPlannedProvider(IModelledSystemsRepository repositoryModelled, IPlannedSystemsRepository repositoryPlanned)
        {
            this.repositoryModelled = repositoryModelled;
            this.repositoryPlanned = repositoryPlanned;
        }

        public IEnumerable<SystemModelledVsPlanned> GetSelectedSystemLink()
        {

            // Both repository results are read into lists here, so the repositories are queried
            // once per call even though the returned query is deferred.
            var modelledModels = repositoryModelled.GetSelected().ToList();

            // USE matching repository and just get linkedTo => Gives us with Modelled ID too.
            var plannedSystems =
                repositoryPlanned
                    .GetLinkedTo(modelledModels.Select(x => x.Id))
                    .ToList();


            // Example: selected systems A and B, with a planned system linked only to A, gives A
            // with that system and B with a new empty PlannedSystemInfo. If several planned
            // systems link to A, the first is used.
            var result =
                from m in modelledModels

                let plannedSystem = plannedSystems.Where(p => p.RelatedTo.Equals(m.Id)).Select(p => p.Item.Item1).DefaultIfEmpty(new PlannedSystemInfo()).First()

                select new SystemModelledVsPlanned
                {
                    Modelled = m,
                    Planned = plannedSystem
                };

            return result;
        }

    }
}
