using System;

namespace Frontend.Infrastructure.BugReporting;

public interface IExceptionDescriptionBuilder
{
    IExceptionDescriptionBuilder AppendSummary();

    IExceptionDescriptionBuilder AppendSummaryWithExceptionData();

    IExceptionDescriptionBuilder AppendStackTrace();

    IExceptionDescriptionBuilder Append(IExceptionDescriptionComponent component);

    IExceptionDescriptionBuilder AppendWhitespace();

    string Build(Exception exception);
}
