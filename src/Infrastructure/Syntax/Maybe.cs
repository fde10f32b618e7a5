using System.Collections.Generic;

namespace Infrastructure.Syntax
{
    /// <summary>
    /// The older place of the Maybe helpers; the type itself is <see cref="global::Integration.Concepts.Syntax.Maybe{T}"/>.
    /// </summary>
    public static class Maybe
    {
        public static global::Integration.Concepts.Syntax.Maybe<T> AThing<T>(T value) => global::Integration.Concepts.Syntax.Maybe.AThing(value);
    }

    public static class MaybeExtensions
    {
        /// <summary>
        /// A null reference becomes Nothing.
        /// </summary>
        public static global::Integration.Concepts.Syntax.Maybe<T> ToMaybe<T>(this T value) where T : class
        {
            return value == null ? global::Integration.Concepts.Syntax.Maybe<T>.Nothing : Maybe.AThing(value);
        }
    }

    public static class YieldExtensions
    {
        /// <summary>
        /// One item as a sequence.
        /// </summary>
        public static IEnumerable<T> Yield<T>(T item)
        {
            yield return item;
        }
    }
}
