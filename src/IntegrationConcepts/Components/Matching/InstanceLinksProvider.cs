/*
 * Builds modelled-instance to planned-occurrence links for a set of systems. First it loads every
 * instance and occurrence related to the systems' ids. Then it asks each repository which items on
 * the other side are linked to those, and pairs the results with the loaded items. The pairs from
 * both directions are merged, keyed on modelled id and planned id, and each merged pair becomes an
 * InstanceLink.
 */
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Components.Loading.Planned;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Matching
{
    public class InstanceLinksProvider
    {
        private readonly IModelledInstancesRepository<IModelledInstanceContainer> repositoryModelled;
        private readonly IPlannedOccurrencesRepository<IPlannedOccurrenceContainer> repositoryPlanned;

        public InstanceLinksProvider(IModelledInstancesRepository<IModelledInstanceContainer> repositoryModelled, IPlannedOccurrencesRepository<IPlannedOccurrenceContainer> repositoryPlanned)
        {
            this.repositoryModelled = repositoryModelled;
            this.repositoryPlanned = repositoryPlanned;
        }

        public IEnumerable<IInstanceLink> MatchInScope(IEnumerable<SystemModelledVsPlanned> systems)
        {
            systems.ThrowIfNull(nameof(systems));
            // Materialising the list stops the caller's sequence from being enumerated twice.
            var systemList = systems.ToList();
            // Systems without a modelled side add no ids here, and likewise for the planned side
            // on the next line.
            var modelledInstances = repositoryModelled.GetRelatedTo(from s in systemList where s.Modelled != null select s.Modelled.Id).SelectMany(x => x.Item).ToList();
            var plannedInstances = repositoryPlanned.GetRelatedTo(from s in systemList where s.Planned != null select s.Planned.Id).SelectMany(x => x.Item).ToList();
            // A planned occurrence with no linked modelled instances still yields one pair, with a
            // placeholder that has an empty id and Missing status. One with two linked instances
            // yields two pairs that share the same planned occurrence.
            var linkedFromPlanned = (from x in repositoryModelled.GetLinkedTo(from p in plannedInstances select p.Id)
                                     select new { ID = x.RelatedTo, MInstances = x.Item })
                                    .SelectMany(x => !x.MInstances.Any()
                                        ? new[] { new { Modelled = new ModelledInstanceInfo() { Id = ModelledInstanceId.Empty, Status = RequestStatus.Missing, Description = string.Empty }, Planned = GetMatching(x.ID, plannedInstances) } }
                                        : (from mInst in x.MInstances select new { Modelled = mInst, Planned = GetMatching(x.ID, plannedInstances) }))
                                    .ToList();
            // Here each result carries a single planned occurrence, so there is no placeholder
            // branch.
            var linkedFromModelled = (from x in repositoryPlanned.GetLinkedTo(from m in modelledInstances select m.Id)
                                      select new { ID = x.RelatedTo, POccurrence = x.Item } into x
                                      select new { Modelled = GetMatching(x.ID, modelledInstances), Planned = x.POccurrence }).ToList();
            var groupedLink = InternalEnumerableExtensions.UnionWith(linkedFromModelled, linkedFromPlanned, x => x.Modelled.Id, x => x.Planned.Id);
            return (from g in groupedLink
                    select new InstanceLink()
                    {
                        Modelled = g.Modelled,
                        Planned = g.Planned
                    }).ToList();
        }

        private static PlannedOccurrenceInfo GetMatching(PlannedOccurrenceId id, IEnumerable<PlannedOccurrenceInfo> occurrences)
        {
            // First throws when nothing matches, so each id a repository reports as related must
            // be among the occurrences loaded above. The overload below holds the same rule for
            // modelled instances.
            return occurrences.First(p => p.Id.Equals(id));
        }

        private static ModelledInstanceInfo GetMatching(ModelledInstanceId id, IEnumerable<ModelledInstanceInfo> instances)
        {
            return instances.First(p => p.Id.Equals(id));
        }
    }
}
