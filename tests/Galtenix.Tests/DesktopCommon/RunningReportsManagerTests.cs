using Desktop.Common;
using Desktop.Common.Reports;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class RunningReportsManagerTests
{
    private static IRunningReportsManager Manager()
    {
        var kernel = new StandardKernel();
        kernel.Load(new DesktopCommonModule());
        return kernel.Get<IRunningReportsManager>();
    }

    [Fact]
    public async Task A_report_runs_in_the_background_one_at_a_time_and_its_result_goes_to_the_success_handler()
    {
        var manager = Manager();
        using var release = new ManualResetEventSlim();
        var done = new TaskCompletionSource<ReportResult>();
        var secondRan = false;

        manager.RunReport(() => { release.Wait(); return new ReportResult { Url = "http://127.0.0.1/r.pdf" }; }, r => done.SetException(new Exception(r.ErrorMessage)), done.SetResult);
        manager.RunReport(() => { secondRan = true; return new ReportResult(); }, _ => secondRan = true, _ => secondRan = true);
        Assert.True(manager.IsRunning);
        release.Set();

        Assert.Equal("http://127.0.0.1/r.pdf", (await done.Task.WaitAsync(TimeSpan.FromSeconds(10))).Url);
        // The manager is free again once the success handler has returned.
        Assert.True(SpinWait.SpinUntil(() => !manager.IsRunning, TimeSpan.FromSeconds(10)));
        Assert.False(secondRan);
    }

    [Fact]
    public async Task A_report_that_throws_ends_as_an_error_with_its_message()
    {
        var manager = Manager();
        var failed = new TaskCompletionSource<ReportResult>();

        manager.RunReport(() => throw new InvalidOperationException("server gone"), failed.SetResult, r => failed.SetException(new Exception("succeeded")));

        var result = await failed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.True(result.Error && result.EndOfStream);
        Assert.Equal("server gone", result.ErrorMessage);
        Assert.False(manager.IsRunning);
    }
}
