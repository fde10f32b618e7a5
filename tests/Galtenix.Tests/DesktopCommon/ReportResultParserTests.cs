using System.Text;
using Desktop.Common.Reports;
using Frontend.Infrastructure.Progress;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ReportResultParserTests
{
    private sealed class Collect : IProgress<ProgressMessage>
    {
        public List<ProgressMessage> Messages { get; } = new();
        public void Report(ProgressMessage value) => Messages.Add(value);
    }

    private static Stream Lines(params string[] lines) => new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines)));

    [Fact]
    public async Task The_report_servers_stream_gives_progress_and_the_address_of_the_document()
    {
        var result = new ReportResult();
        var progress = new Collect();

        var url = await new ReportResultParser().ParseAsync(
            Lines("{\"progress\":\"50%\"}", "{\"finalize_info\":\"merging\"}", "{\"redirect\":\"http:\\/\\/127.0.0.1\\/report.pdf\"}", "{\"progress\":\"never read\"}"),
            result, progress);

        Assert.Equal("http://127.0.0.1/report.pdf", url);
        Assert.False(result.Error);
        Assert.Equal(new[] { "50%", "merging" }, progress.Messages.Select(m => m.Text));
    }

    [Fact]
    public async Task An_error_line_marks_the_result_and_reading_goes_on_to_the_end()
    {
        var result = new ReportResult();
        var progress = new Collect();

        var url = await new ReportResultParser().ParseAsync(Lines("{\"error\":\"no \\\"data\\\"\"}", "{\"progress\":\"done\"}"), result, progress);

        Assert.Equal(string.Empty, url);
        Assert.True(result.Error);
        Assert.Equal("no \"data\"", result.ErrorMessage);
        Assert.Equal(new[] { ProgressMessageType.Error, ProgressMessageType.Information }, progress.Messages.Select(m => m.Type));
    }
}
