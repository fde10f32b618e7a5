/*
 * Decides, for each ComponentToImport, whether to request a sync of its database occurrence with
 * its modelled instances, and builds that SyncOccurrenceRequest. AppliesTo returns Nothing when
 * the rule in ShouldSyncOccurrence fails, otherwise a request wrapped as the left side of an
 * Either. The context answers questions about what earlier planned commands in the same run will
 * do, such as creating the occurrence, swapping its article or setting its room or system
 * membership. The request leaves its occurrence id empty when the occurrence does not exist yet,
 * so SyncOccurrenceValidator can find the id of the occurrence created in that run.
 */
using Infrastructure.Extensions;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.InitialState;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Syntax;
using Languages;
using System.Collections.Generic;
using System.Linq;


namespace Integration.Concepts.Components.Chain.RequestProviders
{
    public class SyncOccurrenceRequestProvider : IBasicRequestProvider<ComponentToImport>
    {
        private readonly IModelledInstancesRepository<IModelledInstanceContainer> instancesRepository;

        public SyncOccurrenceRequestProvider(IModelledInstancesRepository<IModelledInstanceContainer> instancesRepository)
        {
            this.instancesRepository = instancesRepository;
        }

        /// <summary>
        /// Shorthand for the empty result that means this provider does not apply.
        /// </summary>
        private static Maybe<Either<ICommandRequest, ICommandRequestFailure>> Nothing => Maybe<Either<ICommandRequest, ICommandRequestFailure>>.Nothing;

        public Maybe<Either<ICommandRequest, ICommandRequestFailure>> AppliesTo(ComponentToImport component, ICommandGenerationContext context)
        {
            if (!ShouldSyncOccurrence(component, context))
                return Nothing;

            return SyncOccurrenceCommand(component, context);
        }

        /// <summary>
        /// Requires something to sync from, either modelled instances or an article swap, and an
        /// occurrence that is there to sync into.
        /// </summary>
        private bool ShouldSyncOccurrence(IAmCreateOccurrenceTarget component, ICommandGenerationContext context)
        {
            bool OccurrenceRoomOrSystemMembershipWillBeSet()
            {
                return context.OccurrenceRoomMembershipWillBeSet(component.InstanceInModelIds) || context.OccurrenceSystemMembershipWillBeSet(component.InstanceInModelIds);
            }

            var nonEmpty = component.InstanceInModelIds.Any();
            var willSwapArticle = context.OccurrenceWillSwapArticle(component.OccurrenceInDbId.Value);
            var willBeCreated = context.OccurrenceWillBeCreatedInDb(component.InstanceInModelIds);
            // An occurrence that the context will create for these instances does not count as
            // already existing, even if the component reports one.
            var alreadyExists = (component.OccurrenceInDbExists && !willBeCreated);

            // Example: a component with instances whose occurrence already exists and will not be
            // recreated gives true. The same component with an occurrence that will be created,
            // and no room or system membership to be set, gives false.
            return (nonEmpty || willSwapArticle) && (alreadyExists || OccurrenceRoomOrSystemMembershipWillBeSet());
        }

        private Either<ICommandRequest, ICommandRequestFailure> SyncOccurrenceCommand(ComponentToImport component, ICommandGenerationContext context)
        {
            IEnumerable<string> ids = component.InstanceInModelIds.AsList();

            // With no modelled ids but an article swap, the ids come from every instance linked to
            // the existing occurrence, deduplicated at both the item and the instance level.
            if (ids.IsNullOrEmpty() && context.OccurrenceWillSwapArticle(component.OccurrenceInDbId.Value))
                ids = instancesRepository.GetLinkedTo(component.OccurrenceInDbId.Value.Yield())
                                         .Select(i => i.Item)
                                         .Distinct()
                                         .SelectMany(i => i.Instances)
                                         .Distinct()
                                         .Select(i => i.Id.Value);

            var command = new SyncOccurrenceRequest(LogDelegates.GetModelledArticleOrSystemIdFromComponentToImport(component))
            {
                ModelledComponentIds = ids,
                OccurrenceId = component.OccurrenceInDbExists ? component.OccurrenceInDbId : Maybe<PlannedOccurrenceId>.Nothing,
                Description = Language.GetLang("LANG_SYNCHRONIZE_WITH_THE_INSTANCE_IN_MODEL", component.OccurrenceInDbDescription, string.Join(",", component.InstanceInModelDescriptions))
            };

            return command;
        }
    }
}
