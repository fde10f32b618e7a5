/*
 * Enriches each instance link with the systems around its modelled and planned sides, batching
 * repository lookups over all instances at once. Every batch result is flattened across instances,
 * then paired back purely by position with Zip. Results are cut back into per-instance groups with
 * Aggregate, which carries a running offset and uses Skip/Take with each instance's count. The
 * modelled and planned halves are built separately, then zipped into one result per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Matching.Adapters3.Repositories;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Matching
{
    public class InstanceWithSystemLinksProvider : IInstanceInfoLoader<InstanceWithSystemLink>
    {
        readonly IModelledSystemsRepository repositoryModelled;
        readonly IPlannedSystemsRepository repositoryPlanned;
        readonly IPlannedOccurrencesRepository repositoryPlannedOccurrences;

        public InstanceWithSystemLinksProvider(IModelledSystemsRepository repositoryModelled, IPlannedSystemsRepository repositoryPlanned, IPlannedOccurrencesRepository repositoryPlannedOccurrences)
        {
            this.repositoryModelled = repositoryModelled;
            this.repositoryPlanned = repositoryPlanned;
            this.repositoryPlannedOccurrences = repositoryPlannedOccurrences;
        }

        /// <summary>
        /// Every repository result is paired with its input by position alone, so each result
        /// sequence must keep its input's order and length. Zip silently truncates to the shorter
        /// side, and any gap shifts every later group.
        /// </summary>
        public IEnumerable<InstanceWithSystemLink> ExtendWithExtraInfo(IEnumerable<IInstanceLink> instances)
        {
            // A null input becomes an empty list. A non-list input is materialized once because it
            // is enumerated several times below.
            var allInstances = instances is IList<IInstanceLink> ? (IList<IInstanceLink>)instances : (instances ?? Enumerable.Empty<IInstanceLink>()).ToList();

            // Each element of GetRelatedTo is matched to the instance at the same index. Its
            // modelled systems are kept as a list so their count can drive the grouping further
            // down.
            var instanceModelling = repositoryModelled.GetRelatedTo(allInstances.Select(x => x.Modelled.Id)).Zip(allInstances, (relatedToModelledSystems, instanceLink) => new
                {
                    modelled = instanceLink.Modelled,
                    modelledSystems = relatedToModelledSystems.Item.AsList()
                }).ToList();

            // Each membership keeps the ordered list of its planned systems' ext ids and primary
            // flags. The list length is the group size later used to regroup the flat system list.
            var plannedSystemMemberships = repositoryPlannedOccurrences.GetSystemMemberships(allInstances.Select(instanceLink => instanceLink.Planned.Id)).Select(x => new
                {
                    PlannedOccurrenceId = x.Item1,
                    PlannedSystems = x.Item2.Select(s => new
                        {
                            ExtId = s.Item1,
                            IsPrimary = s.Item2
                        }).ToList()
                }).ToList();

            // All memberships' ext ids are flattened into one lookup, so results run instance by
            // instance, then system by system within each instance.
            var loadedPlannedSystemsWithSystemComponents =
                repositoryPlanned.GetByExtIds(plannedSystemMemberships.SelectMany(x => x.PlannedSystems).Select(s => s.ExtId)).Select(x => new
                        {
                            System = x.Item.Item1,
                            SystemComponent = x.Item.Item2
                        }).ToList();

            // Systems without a component still send PlannedOccurrenceExtId.Empty, so this list
            // stays index-aligned with the systems list.
            var loadedPlannedOccurrences =
                repositoryPlannedOccurrences.GetByExtIds(loadedPlannedSystemsWithSystemComponents.Select(x =>
                    x.SystemComponent.Else(() => PlannedOccurrenceExtId.Empty))).AsList();

            // The component is attached only when the occurrence result has related data;
            // otherwise Nothing is set.
            var loadedPlannedSystemsWithSystemComponents2 = loadedPlannedSystemsWithSystemComponents.Zip(loadedPlannedOccurrences, (system, occurrence) =>
                    system.System.SetSystemComponent(!occurrence.RelatedTo.IsEmpty() ? (Maybe<PlannedOccurrenceInfo>)occurrence.Item : Maybe<PlannedOccurrenceInfo>.Nothing)).ToList();

            var plannedSystemsGroupedByInstances = new List<List<PlannedSystemInfo>>();
            // Aggregate is used only for its side effect; the final offset is discarded. With
            // counts [2,1], the first group takes items 0–1 at offset 0. The second takes item 2
            // at offset 2.
            plannedSystemMemberships.Aggregate(0, (taken, next) =>
                {
                    // idx restarts at zero inside each group, so it indexes that instance's own
                    // membership list to copy the primary flag.
                    var togroup = loadedPlannedSystemsWithSystemComponents2.Skip(taken).Take(next.PlannedSystems.Count)
                        .Select((system, idx) => system.SetIsPrimary(next.PlannedSystems[idx].IsPrimary)).ToList();

                    plannedSystemsGroupedByInstances.Add(togroup);

                    return taken + next.PlannedSystems.Count;
                });

            var instanceWithSystems = allInstances.Zip(plannedSystemsGroupedByInstances, (instanceLink, plannedSystemsGroupedByInstance) => new
                {
                    Occurrence = instanceLink.Planned,
                    PlannedSystems = plannedSystemsGroupedByInstance
                }).ToList();

            // This repeats the planned-side pattern from the modelled side: one flattened lookup
            // of planned systems linked to every modelled system.
            var modelledSystemMemberships =
                repositoryPlanned.GetLinkedTo(instanceModelling.SelectMany(mi => mi.modelledSystems).Select(ms => ms.Id)).Select(
                    t => new
                        {
                            System = t.Item.Item1,
                            SystemComponent = t.Item.Item2
                        }).ToList();

            // Empty ext ids again act as placeholders so the results keep the position of each
            // membership.
            var loadedModelledSystemsWithSystemComponents = repositoryPlannedOccurrences.GetByExtIds(modelledSystemMemberships.Select(x =>
                x.SystemComponent.Else(() => PlannedOccurrenceExtId.Empty))).AsList();

            var loadedModelledSystemsWithSystemComponents2 = modelledSystemMemberships.Zip(loadedModelledSystemsWithSystemComponents, (membership, occurrence) =>
                membership.System.SetSystemComponent(!occurrence.RelatedTo.IsEmpty() ? (Maybe<PlannedOccurrenceInfo>)occurrence.Item : Maybe<PlannedOccurrenceInfo>.Nothing))
                    .ToList();

            var modelledInstances = new List<ModelledInstanceWithSystem>();
            // Each instance's slice has the same length as its modelled systems list. Each
            // modelled system is therefore paired with the linked planned system at the same
            // position.
            instanceModelling.Aggregate(0, (taken, next) =>
                {
                    var systems = loadedModelledSystemsWithSystemComponents2.Skip(taken).Take(next.modelledSystems.Count).ToList();

                    var modelledInstance = new ModelledInstanceWithSystem
                        {
                            Instance = next.modelled,
                            Systems = next.modelledSystems.Zip(systems, (modelled, planned) => new ModelledSystemLinkInfo
                                {
                                    System = modelled,
                                    LinkedPlannedSystem = planned
                                })
                        };

                    modelledInstances.Add(modelledInstance);

                    return taken + next.modelledSystems.Count;
                });

            // The ids follow the regrouped order, which matches the flat order used when the
            // planned systems were loaded.
            var plannedSystemsLinkedToPlannedSystems = instanceWithSystems.SelectMany(po => po.PlannedSystems).ToList().Select(ps => ps.Id);
            var modelledSystemsLinkedToPlannedSystems = repositoryModelled.GetLinkedTo(plannedSystemsLinkedToPlannedSystems);

            var plannedInstances = new List<PlannedInstanceWithSystem>();
            instanceWithSystems.Aggregate(0, (taken, next) =>
                {
                    // The lookup result is re-enumerated with Skip/Take for each instance. Each
                    // slice's items are unwrapped so every planned system gets its linked modelled
                    // system by position.
                    var modelledSystems = modelledSystemsLinkedToPlannedSystems.Skip(taken).Take(next.PlannedSystems.Count).Select(x => x.Item).AsList();

                    var plannedInstance = new PlannedInstanceWithSystem
                        {
                            Occurrence = next.Occurrence,
                            Systems = next.PlannedSystems.Zip(modelledSystems, (planned, modelled) => new PlannedSystemLinkInfo
                                {
                                    System = planned,
                                    LinkedModelledSystem = modelled
                                })
                        };

                    plannedInstances.Add(plannedInstance);

                    return taken + next.PlannedSystems.Count;
                });

            // The two lists were built in instance order from the same input, so pairing them by
            // index rejoins each instance's modelled and planned halves.
            var instancesWithSytems = modelledInstances.Zip(plannedInstances, (m, p) => new InstanceWithSystemLink
                {
                    Modelled = m,
                    Planned = p
                }).ToList();
            return instancesWithSytems;
        }
    }
}
