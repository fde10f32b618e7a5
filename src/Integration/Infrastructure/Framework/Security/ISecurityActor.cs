/*
 * Described actor that reports whether it authorizes a given action object.
 */
namespace Infrastructure.Framework.Security
{
    public interface ISecurityActor
    {
        string Description { get; }
        AuthorizeActorResult IsAuthorized(object actionToAuthorize);
    }
}
