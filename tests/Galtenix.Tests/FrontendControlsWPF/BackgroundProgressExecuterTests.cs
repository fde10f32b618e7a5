using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Progress;
using Xunit;

namespace Galtenix.Tests.FrontendControlsWPF;

public class BackgroundProgressExecuterTests
{
    private sealed class Recorder : IProgress<ProgressValue>, IProgress<ProgressMessage>
    {
        public readonly List<ProgressValue> Values = new();
        public readonly List<ProgressMessage> Messages = new();
        public void Report(ProgressValue value) => Values.Add(value);
        public void Report(ProgressMessage value) => Messages.Add(value);
    }

    [Fact]
    public void Runs_the_operation_once_with_its_notifier_and_gives_the_default_when_it_aborts()
    {
        var recorder = new Recorder();
        using (var executer = new BackgroundProgressExecuter(new ProgressNotifier(recorder, recorder)))
        {
            var result = executer.Execute((notifier, ct) =>
            {
                notifier.ReportProgressRange(0, 4);
                notifier.Report(new ProgressValue(1));
                notifier.Report(ProgressMessage.Error("failed"));
                return 42;
            });
            Assert.Equal(42, result);
            Assert.Throws<InvalidOperationException>(() => executer.Execute((n, ct) => 1));
        }
        Assert.Equal((0d, 0d, 4d), (recorder.Values[0].Minimum.Value, recorder.Values[0].Current, recorder.Values[0].Maximum.Value));
        Assert.True(recorder.Values[0].IsMinimum);
        Assert.Null(recorder.Values[1].Maximum);
        Assert.Equal(ProgressMessageType.Error, Assert.Single(recorder.Messages).Type);

        using var aborting = new BackgroundProgressExecuter();
        Assert.Equal(-1, aborting.Execute<int>((n, ct) => throw new ProgressAbortedException(), defaultResult: -1));
    }

    [Fact]
    public async Task Cancelling_ends_a_running_operation_with_the_default_result()
    {
        using var executer = new BackgroundProgressExecuter();
        var started = new TaskCompletionSource();
        var running = executer.ExecuteAsync(async (n, ct) =>
        {
            started.SetResult();
            await Task.Delay(Timeout.Infinite, ct);
            return 1;
        }, defaultResult: -1);
        await started.Task;
        var cancelling = executer.CancelAsync();
        Assert.Equal(-1, await running);
        await cancelling;
    }
}
