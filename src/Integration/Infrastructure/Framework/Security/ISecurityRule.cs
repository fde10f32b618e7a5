/*
 * Described rule that returns true or false for whether a securable object is authorized.
 */
using Infrastructure.Syntax;

namespace Infrastructure.Framework.Security
{
    public interface ISecurityRule
    {
        string Description { get; }
        bool IsAuthorized(object securable);
    }
}
