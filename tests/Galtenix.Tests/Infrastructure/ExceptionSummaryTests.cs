using Frontend.Infrastructure.BugReporting;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// The bug report's exception summary: one line per exception, message line breaks flattened,
/// no line break left at the end.
/// </summary>
public sealed class ExceptionSummaryTests
{
    [Fact]
    public void Each_exception_of_the_chain_stays_on_one_line_and_the_summary_ends_without_a_line_break()
    {
        var exception = new InvalidOperationException("outer\r\n  failed", new ArgumentException("inner\tbad"));

        var summary = new ExceptionSummaryComponent(false).Create(exception);

        Assert.Equal(
            "System.InvalidOperationException: outer failed" + Environment.NewLine + "--> System.ArgumentException: inner bad",
            summary);
    }
}
