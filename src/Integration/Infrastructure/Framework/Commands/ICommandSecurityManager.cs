/*
 * Declares a single-method contract that checks a command and returns an authorization result.
 */
using Infrastructure.Framework.Security;

namespace Infrastructure.Framework.Commands
{
    public interface ICommandSecurityManager
    {
        AuthorizationResult Authorize(ICommand command);
    }
}
