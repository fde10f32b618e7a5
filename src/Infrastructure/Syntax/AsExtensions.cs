namespace Infrastructure.Syntax
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// On the notion of applying "as X".
    /// </summary>
    public static class AsExtensions
    {
        /// <summary>
        /// Turn an object of type A in to an object of type B.
        /// </summary>
        public static TTo As<TFrom, TTo>(this TFrom from, Func<TFrom, TTo> transformTo)
        {
            // The transform runs immediately, once, on the given value, including when it is null.
            return transformTo(from);
        }

        /// <summary>
        /// Turn a collection of type As in to a collection of type B.
        /// </summary>
        public static IEnumerable<TTo> As<TFrom, TTo>(this IEnumerable<TFrom> from, Func<TFrom, TTo> transformTo)
        {
            // Deferred: the transform runs on each enumeration of the result, not when this is
            // called.
            return from.Select(x => transformTo(x));
        }
    }
}
