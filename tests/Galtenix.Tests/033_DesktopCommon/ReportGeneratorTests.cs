using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Desktop.Common.Reports;
using Domain;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Progress;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ReportGeneratorTests
{
    private sealed class Settings : IReportSettings
    {
        public string ReportServerName { get; init; } = "";
        public bool? SendReportByEmail => null;
    }

    private sealed class NotRunning : IRunningReportsManager
    {
        public bool IsRunning => false;
        public void RunReport(Func<ReportResult> runReportAction, Action<ReportResult> onFailure, Action<ReportResult> onSuccess) => throw new NotSupportedException();
    }

    private sealed class Token : ITokenHandler
    {
        public Task<string> GetAsync(CancellationToken cancellationToken = default) => Task.FromResult("token-1");
    }

    private sealed class Errors : IErrorPresenter
    {
        public List<string> Shown { get; } = new();
        public void PresentError(string message) => Shown.Add(message);
        public void PresentError(string title, string message, string detail = null) => Shown.Add(message);
    }

    /// <summary>Runs the work without a window, as the dialog service does behind its dialog.</summary>
    private sealed class NoWindow : IBackgroundProgressDialogService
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

    private static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    [Fact]
    public async Task A_report_is_posted_to_the_report_server_with_the_token_and_its_error_is_shown()
    {
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var served = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
                body = await reader.ReadToEndAsync();
            var answer = Encoding.UTF8.GetBytes("{\"progress\":\"10%\"}\n{\"error\":\"no template\"}\n");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
            return (context.Request.HttpMethod, context.Request.Url!.AbsolutePath, context.Request.Headers["Authorization"], body);
        });
        var errors = new Errors();
        var generator = new ReportGenerator(new Settings { ReportServerName = $"http://127.0.0.1:{port}" }, new NotRunning(), new Token(), new NoWindow(), errors);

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

        var (method, path, authorization, sent) = await served;
        Assert.Equal("POST", method);
        Assert.Equal("/jrxml", path);
        Assert.Equal("Bearer token-1", authorization);
        Assert.Contains("&language=de&country=DE", sent);
        Assert.Contains("&report-id=7", sent);
        Assert.EndsWith("&room=A+1", sent);
        Assert.Equal(new[] { "no template" }, errors.Shown);
    }

    [Fact]
    public void Options_become_a_query_string_whose_values_keep_their_equal_signs()
    {
        var generator = new ReportGenerator(new Settings(), new NotRunning(), new Token(), new NoWindow(), new Errors());

        Assert.Equal("&a=x+y&b=c=d", generator.GenerateFixedOptions(new Dictionary<string, string> { ["a"] = "x y", ["b"] = "c=d" }));
    }
}
