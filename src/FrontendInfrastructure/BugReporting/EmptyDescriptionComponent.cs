using System;
namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// Contributes nothing to a description.
/// </summary>
internal sealed class EmptyDescriptionComponent : IExceptionDescriptionComponent
{
    public string Create(Exception exception)
    {
        return string.Empty;
    }
}
