using System.Globalization;
using Desktop.Common;
using Desktop.Common.Reports;
using Desktop.Reports.Configuration;
using Domain;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Progress;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ReportGeneratorTests
{
    internal sealed class Settings : IReportSettings
    {
        public string ReportServerName { get; init; } = "";
        public bool? SendReportByEmail => null;
    }

    private sealed class NotRunning : IRunningReportsManager
    {
        public bool IsRunning => false;
        public void RunReport(Func<ReportResult> runReportAction, Action<ReportResult> onFailure, Action<ReportResult> onSuccess) => throw new NotSupportedException();
    }

    internal sealed class Token : ITokenHandler
    {
        public Task<string> GetAsync(CancellationToken cancellationToken = default) => Task.FromResult("token-1");
    }

    internal sealed class Errors : IErrorPresenter
    {
        public List<string> Shown { get; } = new();
        public void PresentError(string message) => Shown.Add(message);
        public void PresentError(string title, string message, string detail = null) => Shown.Add(message);
    }

    /// <summary>Runs the work without a window, as the dialog service does behind its dialog.</summary>
    internal sealed class NoWindow : IBackgroundProgressDialogService
    {
        public Task<TResult> ShowDialogAsync<TResult>(Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory, TResult defaultResult, CancellationToken cancellationToken = default)
            => taskFactory(ProgressNotifier.Empty, cancellationToken);
        public void ShowWindow(Action<IProgressNotifier, CancellationToken> action) => throw new NotSupportedException();
        public Task ShowWindowAsync(Action<IProgressNotifier, CancellationToken> action, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<TResult> ShowWindowAsync<TResult>(Func<IProgressNotifier, CancellationToken, TResult> func, TResult defaultResult = default, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task ShowWindowAsync(Func<IProgressNotifier, CancellationToken, Task> taskFactory, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<TResult> ShowWindowAsync<TResult>(Func<IProgressNotifier, CancellationToken, Task<TResult>> taskFactory, TResult defaultResult = default, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public void ShowDialog(Action<IProgressNotifier, CancellationToken> action) => throw new NotSupportedException();
        public TResult ShowDialog<TResult>(Func<IProgressNotifier, CancellationToken, TResult> func, TResult defaultResult) => throw new NotSupportedException();
        public Task ShowDialogAsync(Action<IProgressNotifier, CancellationToken> action, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<TResult> ShowDialogAsync<TResult>(Func<IProgressNotifier, CancellationToken, TResult> func, TResult defaultResult, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task ShowDialogAsync(Func<IProgressNotifier, CancellationToken, Task> taskFactory, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }

    /// <summary>
    /// A report asked for through the generator the report module binds (006
    /// ReportsNinjectConfiguration, with 033's running-report manager) is posted to the report
    /// server (stubs/ReportServer) with the token, the culture and the options, and the server's
    /// error is shown.
    /// </summary>
    [Fact]
    public async Task A_report_is_posted_to_the_report_server_with_the_token_and_its_error_is_shown()
    {
        using var server = new ReportServer.ReportServer("token-1");
        using var kernel = new StandardKernel();
        kernel.Load(new ReportsNinjectConfiguration(), new DesktopCommonModule());
        var errors = new Errors();
        kernel.Bind<IReportSettings>().ToConstant(new Settings { ReportServerName = server.Url + "jrxml" });
        kernel.Bind<ITokenHandler>().To<Token>();
        kernel.Bind<IBackgroundProgressDialogService>().To<NoWindow>();
        kernel.Bind<IErrorPresenter>().ToConstant(errors);
        var generator = kernel.Get<IReportGenerator>();

        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            await generator.GenerateAsync(7, new Dictionary<string, string> { ["room"] = "A 1" });
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        var request = Assert.Single(server.Requests);
        Assert.Equal(("POST", "jrxml", "token-1"), (request.Method, request.Servlet, request.Token));
        Assert.Equal(("de", "DE", "7", "A 1"), (request.Form["language"], request.Form["country"], request.Form["report-id"], request.Form["room"]));
        Assert.Equal(new[] { "report 7 does not exist" }, errors.Shown);
    }

    [Fact]
    public void Options_become_a_query_string_whose_values_keep_their_equal_signs()
    {
        var generator = new ReportGenerator(new Settings(), new NotRunning(), new Token(), new NoWindow(), new Errors());

        Assert.Equal("&a=x+y&b=c=d", generator.GenerateFixedOptions(new Dictionary<string, string> { ["a"] = "x y", ["b"] = "c=d" }));
    }
}
