using AddIns.UI.Logging.FrameWork;
using AddIns.UI.ModelInteraction;
using Xunit;

namespace Galtenix.Tests.AddInsUI;

public class SyncLogCommandTests
{
    private sealed class InstanceSelector : IInstanceSelector
    {
        public readonly List<string> Calls = new();
        public void SelectInstance(string uniqueId) => Calls.Add("select " + uniqueId);
        public void SelectInstances(IEnumerable<string> uniqueIds) => Calls.Add("select " + string.Join(",", uniqueIds));
        public void SelectAndZoomTo(IEnumerable<string> uniqueIds) => Calls.Add("zoom " + string.Join(",", uniqueIds));
    }

    [Fact]
    public void Selecting_from_the_log_closes_the_log_first_and_selects_the_entry_instances_in_the_model()
    {
        var selector = new InstanceSelector();
        var factory = new LogEntryCommandFactory(selector);
        factory.RegisterCloseParentDialogCallback(() => selector.Calls.Add("close log"));

        factory.GenerateSelectCommand().Execute(new[] { "a", "b" });

        Assert.Equal(new[] { "close log", "select a,b" }, selector.Calls);
    }

    [Fact]
    public void Zooming_to_one_instance_goes_as_a_sequence_and_the_log_is_closed_only_once()
    {
        var selector = new InstanceSelector();
        var factory = new LogEntryCommandFactory(selector);
        factory.RegisterCloseParentDialogCallback(() => selector.Calls.Add("close log"));

        factory.GenerateSelectAndZoomCommand().Execute("a");
        factory.GenerateSelectCommand().Execute("b");

        Assert.Equal(new[] { "close log", "zoom a", "select b" }, selector.Calls);
    }
}
