/*
 * Executes a LinkOccurrence command. It loads the occurrence, turns the command's external
 * instance ids into instances, and passes both to the link-and-sync service. A missing occurrence
 * throws. A SyncException or a false return from the service becomes a failed result that carries
 * the command's instance ids. Success yields a result holding one OccurrenceSynchronized event.
 */
using System;
using System.Linq;
using Domain;
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Chain.Services;
using Integration.Concepts.Components.Services;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Infrastructure.Events;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syncing.Exceptions;
using Languages;

namespace Integration.Concepts.Components.Chain.Executors
{
    public class LinkOccurrenceExecutor: CommandExecutor<LinkOccurrence>
    {
        private readonly ICanLinkAndSync<IExternalInstance> service;
        private readonly IOccurrencesManager occurrenceManager;
        private readonly IInstancesManager<IExternalInstance> instanceManager;

        public LinkOccurrenceExecutor(ICanLinkAndSync<IExternalInstance> service, IOccurrencesManager occurrenceManager, IInstancesManager<IExternalInstance> instanceManager)
        {
            this.service = service;
            this.occurrenceManager = occurrenceManager;
            this.instanceManager = instanceManager;
        }
        public override ICommandExecutionResult ExecuteConcrete(LinkOccurrence cmd)
        {
            Occurrence occurrence = occurrenceManager.GetByID(cmd.OccurrenceId);
            // A missing occurrence is thrown as a pipeline error rather than returned as a failed
            // result.
            if(occurrence==null)
            {
                throw new CommandPipelineException($"{Language.GetLang("LANG_UNABLE_TO_FETCH_THE_OCCURRENCE_BY_INTERNAL_ID", cmd.OccurrenceId)}");
            }

            // Ids that come back empty, or whose GetById lookup returns null, are dropped. The
            // service may therefore get fewer instances than ids, or none at all.
            var instances = instanceManager.GetByExtIds(cmd.InstanceIds).Select(x => x.Value).ToList().Where(id => !id.IsEmpty()).Select(id => instanceManager.GetById(id)).Where(x => x != null).ToList();

            bool success;
            try
            {
                success = service.LinkAndSyncData(occurrence, instances, cmd.IsNew);
            }
            catch (SyncException exception)
            {
                // The label falls back to an empty string so the description is never null.
                return new CommandExecutorResult() { IsSuccessful = false, Exception = exception, ErrorDescription = occurrence.Label??"", InstanceIds = cmd.InstanceIds};
            }

            if (!success)
            {
                // The description names only the first resolved instance; with none, that part is
                // left empty.
                return new CommandExecutorResult()
                {
                    IsSuccessful = false,
                    InstanceIds = cmd.InstanceIds,
                    ErrorDescription = $"{occurrence.Label}<->{instances.FirstOrDefault()?.Label}. Error occurred while linking/syncing"
                };
            }

            // The event's id is the planned occurrence id cast to int.
            return new CommandExecutorResult()
            {
                IsSuccessful = true,
                Events = new IEvent[]
                {
                    new OccurrenceSynchronized() { OccurrenceId = (int)cmd.OccurrenceId }
                }
            };
        }

    }
}
