using System;
using System.Collections;
using System.Collections.Generic;

namespace Integration.Concepts.Syntax
{
    /// <summary>
    /// A value that may be missing: Nothing, or a thing that HasValue. It enumerates as zero or one element.
    /// </summary>
    public sealed class Maybe<T> : IEnumerable<T>
    {
        private readonly T value;

        public Maybe(T value)
        {
            this.value = value;
            HasValue = true;
        }

        private Maybe()
        {
        }

        public static Maybe<T> Nothing { get; } = new Maybe<T>();

        public bool HasValue { get; }

        /// <summary>
        /// The value; reading it from Nothing throws.
        /// </summary>
        public T Value
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException($"Maybe<{typeof(T).Name}> holds nothing.");
                }

                return value;
            }
        }

        /// <summary>
        /// Maps the value, when there is one.
        /// </summary>
        public Maybe<TResult> Take<TResult>(Func<T, TResult> map)
        {
            return HasValue ? new Maybe<TResult>(map(value)) : Maybe<TResult>.Nothing;
        }

        public T Else(Func<T> otherwise) => HasValue ? value : otherwise();

        public T Else(T otherwise) => HasValue ? value : otherwise;

        /// <summary>
        /// Runs the action on the value, if there is one.
        /// </summary>
        public void DoMaybe(Action<T> action)
        {
            if (HasValue)
            {
                action(value);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (HasValue)
                yield return value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator Maybe<T>(T value)
        {
            return new Maybe<T>(value);
        }

        public override string ToString()
        {
            return HasValue ? Convert.ToString(value) : "Nothing";
        }
    }

    public static class Maybe
    {
        /// <summary>
        /// A null reference becomes Nothing.
        /// </summary>
        public static Maybe<T> AThingOrNull<T>(this T value)
            where T : class
        {
            return value == null ? Maybe<T>.Nothing : new Maybe<T>(value);
        }

        public static Maybe<T> AThing<T>(T value)
        {
            return new Maybe<T>(value);
        }
    }
}
