using Desktop.Common.Multithreading;
using Frontend.Infrastructure.BugReporting;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class BackgroundTaskTests
{
    private sealed class Recorder : IErrorHandler
    {
        public readonly List<Exception> Handled = new();
        public void HandleException(Exception exception) => Handled.Add(exception);
        public void HandleError(string error) => throw new NotSupportedException();
        public Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default)
        {
            Handled.Add(exception);
            return Task.CompletedTask;
        }
    }

    // A job that ends after its background task was disposed ends quietly: its end no longer
    // releases the disposed handle, which reported an ObjectDisposedException as the job's error.
    // Run on the thread pool, the job's end runs inline where the test lets it finish.
    [Fact]
    public async Task A_job_that_ends_after_its_task_was_disposed_reports_no_error()
    {
        var errors = new Recorder();
        var jobEnd = new TaskCompletionSource();

        await Task.Run(async () =>
        {
            var task = new BackgroundTask(_ => jobEnd.Task, errors);
            await task.StartAsync();
            task.Dispose();
            jobEnd.SetResult();
        });

        Assert.Empty(errors.Handled);
    }
}
