/*
 * Loads spaces for instance external id strings and returns each id with a Maybe of the native
 * space container, the same shape the rooms loader returns.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Loading.Modelled;

namespace Integration.Concepts.Components
{
    public interface IModelledSpacesLoader<TNativeObject>
        where TNativeObject : IModelledSpaceContainer
    {
        IEnumerable<Tuple<string, Maybe<TNativeObject>>> LoadByInstExtIds(IEnumerable<string> instances);
    }
}
