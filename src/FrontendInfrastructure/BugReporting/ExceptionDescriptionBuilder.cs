using System;
using System.Collections.Generic;
using System.Linq;

namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// Builds the text of an exception from components, in the order they are appended; the parts
/// are separated by a line break.
/// </summary>
public sealed class ExceptionDescriptionBuilder : IExceptionDescriptionBuilder
{
    private readonly List<IExceptionDescriptionComponent> components = new();

    public IExceptionDescriptionBuilder AppendSummary() => Append(new ExceptionSummaryComponent(includeExceptionData: false));

    public IExceptionDescriptionBuilder AppendSummaryWithExceptionData() => Append(new ExceptionSummaryComponent(includeExceptionData: true));

    public IExceptionDescriptionBuilder AppendStackTrace() => Append(new ExceptionStackTraceComponent());

    public IExceptionDescriptionBuilder AppendWhitespace() => Append(new EmptyDescriptionComponent());

    public IExceptionDescriptionBuilder Append(IExceptionDescriptionComponent component)
    {
        components.Add(component);
        return this;
    }

    public string Build(Exception exception) =>
        string.Join(Environment.NewLine, components.Select(component => component.Create(exception)));
}
