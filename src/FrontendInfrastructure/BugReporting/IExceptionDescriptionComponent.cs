using System;
namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// A single section of an exception description; may return an empty string.
/// </summary>
public interface IExceptionDescriptionComponent
{
    string Create(Exception exception);
}
