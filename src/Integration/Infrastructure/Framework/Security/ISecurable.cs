/*
 * Contract for something secured by a set of actors. It holds the actors and accepts new ones,
 * carries a description, says whether it can authorize an action object, and authorizes that
 * action.
 */
using System.Collections;
using System.Collections.Generic;

namespace Infrastructure.Framework.Security
{
    public interface ISecurable 
    {
        IEnumerable<ISecurityActor> Actors { get; }
        string Description { get; }
        void AddActor(ISecurityActor securityObject);
        bool CanAuthorize(object actionToAuthorize);
        AuthorizeSecurableResult Authorize(object actionToAuthorize);
    }
}
