/*
 * Read-only view of bug-report environment details. Every getter is marked MaybeNull, so consumers
 * must expect any of these values to be null even though the types are plain strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace Frontend.Infrastructure.BugReporting
{
    public interface IEnvironmentInformation
    {
        string ServerName { [return: MaybeNull] get; }
        string ServerVersion { [return: MaybeNull] get; }
        string DatabaseName { [return: MaybeNull] get; }
        string Module { [return: MaybeNull] get; }
        string AdditionalInformation { [return: MaybeNull] get; }
        string Email { [return: MaybeNull] get; }
        string FullName { [return: MaybeNull] get; }
        string UserPermissions { [return: MaybeNull] get; }
        string ApplicationName { [return: MaybeNull] get; }
    }
}
