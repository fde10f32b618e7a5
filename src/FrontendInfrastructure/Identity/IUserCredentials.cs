/*
 * Exposes a user name and a password hash as read-only strings.
 */
using JetBrains.Annotations;

namespace Frontend.Infrastructure.Identity
{
    [PublicAPI]
    public interface IUserCredentials
    {
        string UserName { get; }
        string PasswordHash { get; }
    }
}
