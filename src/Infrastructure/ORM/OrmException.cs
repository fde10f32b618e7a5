using System;

namespace Infrastructure.ORM
{
    /// <summary>
    /// A mapping or query that the ORM cannot carry out, e.g. a mapper without a needed key.
    /// </summary>
    public class OrmException : Exception
    {
        public OrmException(string message)
            : base(message)
        {
        }

        public OrmException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A query would need more joins than <see cref="QueryBuilder.MaximumNumberOfJoins"/>.
    /// </summary>
    public class TooManyJoinsException : OrmException
    {
        public TooManyJoinsException()
            : base($"The query needs more than {QueryBuilder.MaximumNumberOfJoins} joins.")
        {
        }
    }
}
