using System;
using System.Net.Http;
using Infrastructure.Exceptions;

namespace Integration.Bimplus
{
    /// <summary>
    /// Exception that signals that the bimplus authorization token has expired.
    /// </summary>
    public class BimplusTokenExpiredException : BimplusException
    {
        /// <summary>
        /// Uses the base constructor that takes only a message, so StatusCode reads as OK unless it
        /// is set.
        /// </summary>
        public BimplusTokenExpiredException()
            : base("Token expired")
        {
        }
    }
}
