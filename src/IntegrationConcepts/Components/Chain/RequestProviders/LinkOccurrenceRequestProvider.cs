/*
 * Decides, for one component being imported, whether to emit a request that links an occurrence to
 * its modelled instances, and builds that request. AppliesTo first runs ShouldLinkOccurrence; when
 * that says no, the result is an empty Maybe, otherwise it is the request from
 * LinkOccurrenceCommand. When the component has no modelled instance ids but its occurrence will
 * swap article, the ids are gathered from the instances repository instead.
 */
using System.Linq;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.InitialState;
using static Integration.Concepts.Components.Chain.LogDelegates;
using Integration.Concepts.Components.Loading.Modelled;
using Infrastructure.Extensions;
using Integration.Concepts.Components.DataModel;
using Languages;

namespace Integration.Concepts.Components.Chain.RequestProviders
{
    public class LinkOccurrenceRequestProvider : IBasicRequestProvider<ComponentToImport>
    {
        private readonly IModelledInstancesRepository<IModelledInstanceContainer> instancesRepository;

        public LinkOccurrenceRequestProvider(IModelledInstancesRepository<IModelledInstanceContainer> instancesRepository)
        {
            this.instancesRepository = instancesRepository;
        }

        static Maybe<Either<ICommandRequest, ICommandRequestFailure>> Nothing
            => Maybe<Either<ICommandRequest, ICommandRequestFailure>>.Nothing;

        public Maybe<Either<ICommandRequest, ICommandRequestFailure>> AppliesTo(ComponentToImport component, ICommandGenerationContext context)
        {
            if(!ShouldLinkOccurrence(component, context))
            {
                return Nothing;
            }
            return LinkOccurrenceCommand(component, context);
        }

        private bool ShouldLinkOccurrence(ComponentToImport component, ICommandGenerationContext context)
        {
            var shouldLinkByChanges = component.InstanceInModelIds.Any();
            var shouldLinkAsSubOccurrence = context.OccurrenceWillSwapArticle(component.OccurrenceInDbId.Value);
            var shouldLinkAsNewInstanceIsWithinNewOccurrence = context.OccurrenceWillBeCreatedInDb(component.InstanceInModelIds);
            // Links only when there is a reason to change (instance ids, or an article swap) and a
            // target occurrence (one already in the database, or one the context will create for
            // these ids). Example: no ids, a swap planned, occurrence exists gives (false|true) &&
            // (true|x), which is true.
            return (shouldLinkByChanges | shouldLinkAsSubOccurrence) && (component.OccurrenceInDbExists | shouldLinkAsNewInstanceIsWithinNewOccurrence);
        }

        private Either<ICommandRequest, ICommandRequestFailure> LinkOccurrenceCommand(ComponentToImport component, ICommandGenerationContext context)
        {
            var ids = component.InstanceInModelIds;
            // Only when there are no modelled ids does the article-swap case supply them;
            // otherwise the component's own ids are used unchanged.
            if (ids.IsNullOrEmpty())
            {
                var checkIfSubOccurrence = context.OccurrenceWillSwapArticle(component.OccurrenceInDbId.Value);
                if (checkIfSubOccurrence)
                {
                    // Gathers the ids of every instance in the containers linked to this
                    // occurrence, applying Distinct to the containers and again to their
                    // instances.
                    var instances = instancesRepository.GetLinkedTo(component.OccurrenceInDbId.Value.Yield())
                        .Select(i => i.Item)
                        .Distinct()
                        .SelectMany(i => i.Instances)
                        .Distinct()
                        .Select(i => i.Id.Value);

                    ids = instances;
                }
            }

            // The base ids come from the component's modelled article or system. OccurrenceId
            // stays empty for an occurrence not yet in the database; LinkOccurrenceValidator then
            // looks for the occurrence created for these ids.
            return new LinkOccurrenceAsInModelRequest(GetModelledArticleOrSystemIdFromComponentToImport(component))
            {
                OccurrenceId = component.OccurrenceInDbExists
                               ? component.OccurrenceInDbId
                               : Maybe<PlannedOccurrenceId>.Nothing,
                Description = Language.GetLang("LANG_SYNCHRONIZE_WITH_THE_INSTANCE_IN_MODEL",
                    !component.OccurrenceInDbExists
                    ? Language.GetLang("LANG_NEW_OCCURRENCE_IN_GALTENIX")
                    : Language.GetLang("LANG_EXISTING_OCCURRENCE_IN_GALTENIX", component.OccurrenceInDbDescription)),
                ModelledComponentIds = ids
            };
        }

    }
}
