/*
 * Loads rooms for instance external id strings and returns each id paired with a Maybe of the
 * native room container.
 */
using System.Collections.Generic;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Loading.Modelled;

namespace Integration.Concepts.Components
{
    /// <summary>
    /// TNativeObject is invariant here because it sits inside a Tuple, which is a class.
    /// </summary>
    public interface IModelledRoomsLoader<TNativeObject>
        where TNativeObject : IModelledRoomContainer
    {
        IEnumerable<System.Tuple<string, Maybe<TNativeObject>>> LoadByInstExtIds(IEnumerable<string> instances);
    }
}
