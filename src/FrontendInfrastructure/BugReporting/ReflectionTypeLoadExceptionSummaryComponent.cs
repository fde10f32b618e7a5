using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// Lists loader messages, which the exception's own message leaves out, with one blank line after
/// each group.
/// </summary>
public sealed class ReflectionTypeLoadExceptionSummaryComponent : IExceptionDescriptionComponent
{
    public string Create(Exception exception)
    {
        var sb = new StringBuilder();

        var reflectionTypeLoadExceptions = exception.GetAllExceptionsRecursive().OfType<ReflectionTypeLoadException>();
        foreach (var reflectionTypeLoadException in reflectionTypeLoadExceptions)
        {
            foreach (var loadEx in reflectionTypeLoadException.LoaderExceptions)
            {
                sb.AppendLine(loadEx.Message);
            }

            sb.AppendLine();
        }

        return sb.ToString().TrimEnd();
    }
}
