using System;
using System.Collections.Generic;

namespace Infrastructure.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception followed by all its inner exceptions, depth first; the inner exceptions of
        /// an <see cref="AggregateException"/> are all followed.
        /// </summary>
        public static IEnumerable<Exception> GetAllExceptionsRecursive(this Exception exception)
        {
            if (exception == null)
                yield break;

            yield return exception;

            if (exception is AggregateException aggregate)
            {
                foreach (var inner in aggregate.InnerExceptions)
                    foreach (var e in inner.GetAllExceptionsRecursive())
                        yield return e;
            }
            else
            {
                foreach (var e in exception.InnerException.GetAllExceptionsRecursive())
                    yield return e;
            }
        }

        public static IEnumerable<Exception> GetAllExceptionsRecursive(this IEnumerable<Exception> exceptions)
        {
            foreach (var exception in exceptions)
                foreach (var e in exception.GetAllExceptionsRecursive())
                    yield return e;
        }
    }
}
