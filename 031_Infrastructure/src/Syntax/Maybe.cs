using System;
using System.Collections;
using System.Collections.Generic;

namespace Infrastructure.Syntax
{
    /// <summary>
    /// A value that may be missing: either a thing (<see cref="Maybe.AThing{T}"/>) or
    /// <see cref="Nothing"/>. It enumerates as zero or one element.
    /// </summary>
    public readonly struct Maybe<T> : IEnumerable<T>
    {
        private readonly T value;

        internal Maybe(T value)
        {
            this.value = value;
            HasValue = true;
        }

        public static Maybe<T> Nothing => default;

        public bool HasValue { get; }

        public T Value => HasValue ? value : throw new InvalidOperationException("Maybe has no value.");

        /// <summary>
        /// Maps the value, when there is one.
        /// </summary>
        public Maybe<TResult> Take<TResult>(Func<T, TResult> map)
        {
            return HasValue ? new Maybe<TResult>(map(value)) : Maybe<TResult>.Nothing;
        }

        public T Else(Func<T> otherwise) => HasValue ? value : otherwise();

        public T Else(T otherwise) => HasValue ? value : otherwise;

        public IEnumerator<T> GetEnumerator()
        {
            if (HasValue)
                yield return value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => HasValue ? $"AThing({value})" : "Nothing";
    }

    public static class Maybe
    {
        public static Maybe<T> AThing<T>(T value) => new Maybe<T>(value);
    }

    public static class MaybeExtensions
    {
        /// <summary>
        /// A null reference becomes <see cref="Maybe{T}.Nothing"/>.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T value) where T : class
        {
            return value == null ? Maybe<T>.Nothing : Maybe.AThing(value);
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
