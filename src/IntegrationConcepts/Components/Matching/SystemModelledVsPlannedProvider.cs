/*
 * Pairs each selected modelled system with one planned system linked to it, or with an empty
 * placeholder when none is linked. The planned systems are fetched in one repository call covering
 * all selected ids, then grouped in memory by their RelatedTo value.
 */
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Components.Loading.Planned;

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
            var selectedModelledSystems = repositoryModelled.GetSelected().ToList();
            // A single query covers every selected id instead of one query per modelled system.
            var plannedSystems = repositoryPlanned.GetLinkedTo(selectedModelledSystems.Select(x => x.Id)).ToList();

            // Select is deferred, so each enumeration creates new SystemModelledVsPlanned objects
            // over the already fetched lists. When several planned links share a modelled Id, the
            // first one wins. With no link, Planned becomes a freshly constructed
            // PlannedSystemInfo.
            return selectedModelledSystems.Select(m => new SystemModelledVsPlanned
            {
                Modelled = m,
                Planned = plannedSystems.Where(p => p.RelatedTo.Equals(m.Id)).Select(p => p.Item.Item1).DefaultIfEmpty(new PlannedSystemInfo()).First()
            });
        }
    }
}
