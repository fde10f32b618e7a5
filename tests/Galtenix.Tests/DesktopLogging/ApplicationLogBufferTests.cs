using Desktop.Logging;
using Serilog;
using Xunit;

namespace Galtenix.Tests.DesktopLogging;

public class ApplicationLogBufferTests
{
    [Fact]
    public void Keeps_the_newest_entries_up_to_its_capacity_with_the_action_apart_from_the_properties()
    {
        var buffer = new ApplicationLogBuffer(capacity: 2);
        var updates = 0;
        buffer.Updated += (_, _) => updates++;
        var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(buffer).CreateLogger();

        logger.Information("first {Room}", "A1");
        logger.ForContext("Action", "Import").Warning("second {Room}", "B2");
        logger.Error(new InvalidOperationException("boom"), "third");

        var entries = buffer.GetNewestFirst();
        Assert.Equal(new[] { "third", "second \"B2\"" }, entries.Select(e => e.Message));
        Assert.Equal("Import", entries[1].Action);
        Assert.Equal(new Dictionary<string, string> { ["Room"] = "B2" }, entries[1].Properties);
        Assert.Contains("boom", entries[0].Exception);
        Assert.Equal(3, updates);

        Assert.Equal(1, buffer.Remove(new[] { entries[0] }));
        Assert.Equal(0, buffer.Remove(Array.Empty<ApplicationLogEntry>()));
        Assert.Equal("second \"B2\"", Assert.Single(buffer.GetNewestFirst()).Message);
        Assert.Equal(4, updates);
    }

    [Fact]
    public void A_capacity_below_one_is_refused()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => new ApplicationLogBuffer(0));
    }
}
