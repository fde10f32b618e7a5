using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Chain.Validators;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Infrastructure.Events;
using Integration.Concepts.Syntax;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

public class CommandChainTests
{
    private sealed class RecordingExecutor : CommandExecutor<LinkOccurrence>
    {
        public List<LinkOccurrence> Executed { get; } = new();

        public override ICommandExecutionResult ExecuteConcrete(LinkOccurrence cmd)
        {
            Executed.Add(cmd);
            return new CommandExecutorResult { IsSuccessful = true, Events = new IEvent[] { new OccurrenceSynchronized { OccurrenceId = (int)cmd.OccurrenceId } } };
        }
    }

    private static CommandExecutionContext ContextWithOccurrenceCreatedFor(params string[] componentIds)
    {
        var context = new CommandExecutionContext();
        context.Record(
            new CreateOccurrenceForComponentRequest(new[] { "article-1" }) { ComponentIds = componentIds },
            new IEvent[] { new OccurrenceCreated { OccurrenceId = "42" } });
        return context;
    }

    [Fact]
    public void Link_request_for_an_occurrence_created_earlier_in_the_run_links_that_new_occurrence()
    {
        var executor = new RecordingExecutor();
        var pipeline = new CommandPipeline(new ICommandValidator[] { new LinkOccurrenceValidator() }, new ICommandExecutor[] { executor });
        var request = new LinkOccurrenceAsInModelRequest(new[] { "article-1" }) { OccurrenceId = Maybe<PlannedOccurrenceId>.Nothing, ModelledComponentIds = new[] { "i1", "i2" } };

        var results = pipeline.Run(new[] { request }, ContextWithOccurrenceCreatedFor("i1", "i2"));

        Assert.True(Assert.Single(results).IsSuccessful);
        var command = Assert.Single(executor.Executed);
        Assert.Equal("42", command.OccurrenceId.Value);
        Assert.True(command.IsNew);
        Assert.Equal(new[] { "i1", "i2" }, command.InstanceIds);
    }

    [Fact]
    public void Link_request_with_an_existing_occurrence_keeps_its_id_and_is_not_new()
    {
        var validation = new LinkOccurrenceValidator().Validate(
            new LinkOccurrenceAsInModelRequest(new string[0]) { OccurrenceId = (PlannedOccurrenceId)"7", ModelledComponentIds = new[] { "i1" } },
            new CommandExecutionContext());

        var command = Assert.IsType<LinkOccurrence>(validation.Command);
        Assert.Equal("7", command.OccurrenceId.Value);
        Assert.False(command.IsNew);
    }

    [Fact]
    public void Requests_without_an_occurrence_are_refused_unless_one_was_created_for_the_same_components_in_order()
    {
        var context = ContextWithOccurrenceCreatedFor("i1", "i2");
        var link = new LinkOccurrenceAsInModelRequest(new string[0]) { OccurrenceId = Maybe<PlannedOccurrenceId>.Nothing, ModelledComponentIds = new[] { "i2", "i1" } };
        var sync = new SyncOccurrenceRequest(new string[0]) { OccurrenceId = Maybe<PlannedOccurrenceId>.Nothing, ModelledComponentIds = new[] { "i3" } };

        var linkResult = new LinkOccurrenceValidator().Validate(link, context);
        var syncResult = new SyncOccurrenceValidator().Validate(sync, context);

        Assert.False(linkResult.IsStillValid);
        Assert.Null(linkResult.Command);
        Assert.Equal(new[] { "i2", "i1" }, linkResult.InstanceIds);
        Assert.False(syncResult.IsStillValid);
        Assert.Equal(new[] { "i3" }, syncResult.InstanceIds);
    }

    [Fact]
    public void Pipeline_does_not_run_an_invalid_request_and_refuses_requests_it_has_no_validator_for()
    {
        var executor = new RecordingExecutor();
        var pipeline = new CommandPipeline(new ICommandValidator[] { new LinkOccurrenceValidator() }, new ICommandExecutor[] { executor });

        var results = pipeline.Run(new[] { new LinkOccurrenceAsInModelRequest(new string[0]) { OccurrenceId = Maybe<PlannedOccurrenceId>.Nothing, ModelledComponentIds = new[] { "x" } } });

        Assert.False(results.Single().IsSuccessful);
        Assert.Null(results.Single().ExecutionResult);
        Assert.Empty(executor.Executed);
        Assert.Throws<CommandPipelineException>(() => pipeline.Run(new[] { new SyncOccurrenceRequest(new string[0]) }));
    }
}
