/*
 * Executes SyncOccurrence by loading the occurrence and the external instances named in the
 * command, then handing both to the link-and-sync service. A missing occurrence throws
 * CommandPipelineException instead of returning a result. A SyncException from the service, or a
 * false return, both become a failed result that carries the command's instance ids. Success emits
 * one OccurrenceSynchronized event for the occurrence.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Chain.Services;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Services;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syncing.Exceptions;
using Languages;
using System.Linq;

namespace Integration.Concepts.Components.Chain.Executors
{
    public class SyncOccurrenceExecutor : CommandExecutor<SyncOccurrence>
    {
        private readonly ILinkAndSyncOccurrence<IExternalOccurrence> service;
        private readonly IOccurrencesManager occurrenceManager;
        private readonly IInstancesManager<IExternalOccurrence> instanceManager;

        public SyncOccurrenceExecutor(ILinkAndSyncOccurrence<IExternalOccurrence> service, IOccurrencesManager occurrenceManager,
                                      IInstancesManager<IExternalOccurrence> instanceManager)
        {
            this.service = service;
            this.occurrenceManager = occurrenceManager;
            this.instanceManager = instanceManager;
        }

        public override ICommandExecutionResult ExecuteConcrete(SyncOccurrence cmd)
        {
            var occurrence = this.occurrenceManager.GetByID(cmd.OccurrenceId);
            // This is not reported as a failed result; the exception goes up to the command
            // pipeline.
            if (occurrence == null)
            {
                throw new CommandPipelineException(Language.GetLang("LANG_UNABLE_TO_FETCH_THE_OCCURRENCE_BY_INTERNAL_ID", cmd.OccurrenceId));
            }

            // Maps each external id to the Value of the entry it returns, drops empty ids, loads
            // each remaining id and drops ids that load nothing, so the service may get fewer
            // instances than were named, or none.
            var instances = instanceManager.GetByExtIds(cmd.InstanceIds)
                .Select(x => x.Value).ToList().Where(id => !id.IsEmpty()).Select(id => this.instanceManager.GetById(id)).Where(x => x != null).ToList();

            bool success;
            try
            {
                // Only SyncException is caught here; any other exception from the service
                // propagates.
                success = service.Sync(occurrence, instances);
            }
            catch (SyncException ex)
            {
                // Keeps the exception itself and uses the occurrence label as the description,
                // with an empty string when the label is null.
                return new CommandExecutorResult
                {
                    IsSuccessful = false,
                    Exception = ex,
                    ErrorDescription = occurrence.Label ?? "",
                    InstanceIds = cmd.InstanceIds
                };
            }

            if (!success)
            {
                // With no resolved instances the second label is null and concatenates as empty,
                // giving "Label<->. Error occurred while linking/syncing".
                return new CommandExecutorResult()
                {
                    IsSuccessful = false,
                    InstanceIds = cmd.InstanceIds,
                    ErrorDescription = occurrence.Label + "<->" + instances.FirstOrDefault()?.Label + ". Error occurred while linking/syncing"
                };
            }

            return new CommandExecutorResult
            {
                IsSuccessful = true,
                Events = new[]{new OccurrenceSynchronized { OccurrenceId = (int)(cmd.OccurrenceId) }}
            };
        }
    }
}
