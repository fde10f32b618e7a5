/*
 * Declares a cache of modelled-system containers. It uses nullability attributes: arguments may
 * not be null, and every result except Retrieve is declared non-null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSystemsCache<TNativeObject>
    {
        IEnumerable<TNativeObject> Items { [return: NotNull] get; }

        [return: NotNull]
        ModelledSystemId Store([DisallowNull]TNativeObject container);

        [return: NotNull]
        ModelledSystemKey ResolveToKey([DisallowNull]ModelledSystemId id);

        [return: NotNull]
        ModelledSystemExtId ResolveToExtID([DisallowNull]ModelledSystemId id);

        /// <summary>
        /// MaybeNull tells nullable analysis that the result may be null even when TNativeObject is
        /// non-nullable, so callers must check it.
        /// </summary>
        [return: MaybeNull]
        TNativeObject Retrieve([DisallowNull]ModelledSystemId id);
    }
}
