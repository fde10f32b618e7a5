using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Runs the action of the first case whose type the switched object is of; with no such case,
    /// nothing runs (<see cref="CaseDefault"/>) or the switch fails (<see cref="CaseDefaultFail"/>).
    /// </summary>
    public class SimpleTypeSwitch
    {
        private readonly List<KeyValuePair<Type, Action>> cases = new List<KeyValuePair<Type, Action>>();
        private bool failWithoutCase;

        public SimpleTypeSwitch Case<T>(Action action)
        {
            cases.Add(new KeyValuePair<Type, Action>(typeof(T), action));
            return this;
        }

        public SimpleTypeSwitch CaseDefault()
        {
            failWithoutCase = false;
            return this;
        }

        public SimpleTypeSwitch CaseDefaultFail()
        {
            failWithoutCase = true;
            return this;
        }

        public void Switch(object value)
        {
            var match = cases.FirstOrDefault(c => c.Key.IsInstanceOfType(value));
            if (match.Value != null)
            {
                match.Value();
            }
            else if (failWithoutCase)
            {
                throw new ArgumentOutOfRangeException(nameof(value), $"No case for {value?.GetType().Name ?? "null"}.");
            }
        }
    }

    /// <summary>
    /// Gives the result of the first case whose type the switched type is (or derives from); with
    /// no such case, the default result (<see cref="CaseDefault"/>) or a failure
    /// (<see cref="CaseDefaultFail"/>).
    /// </summary>
    public class SimpleTypeSwitch<TResult>
    {
        private readonly List<KeyValuePair<Type, Func<TResult>>> cases = new List<KeyValuePair<Type, Func<TResult>>>();
        private bool failWithoutCase;

        public SimpleTypeSwitch<TResult> Case<T>(Func<TResult> result)
        {
            cases.Add(new KeyValuePair<Type, Func<TResult>>(typeof(T), result));
            return this;
        }

        public SimpleTypeSwitch<TResult> CaseDefault()
        {
            failWithoutCase = false;
            return this;
        }

        public SimpleTypeSwitch<TResult> CaseDefaultFail()
        {
            failWithoutCase = true;
            return this;
        }

        /// <param name="callerName">Named in the failure, to tell which switch had no case.</param>
        public TResult Switch<TType>(string callerName)
        {
            var match = cases.FirstOrDefault(c => c.Key.IsAssignableFrom(typeof(TType)));
            if (match.Value != null)
            {
                return match.Value();
            }

            if (failWithoutCase)
            {
                throw new ArgumentOutOfRangeException(nameof(TType), $"{callerName}: no case for {typeof(TType).Name}.");
            }

            return default;
        }
    }
}
