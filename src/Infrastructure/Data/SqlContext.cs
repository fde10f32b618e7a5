/*
 * Implements ISqlContext with one dictionary, created per instance and never replaced.
 */
#nullable disable
using System.Collections.Generic;

namespace Infrastructure.Data
{
    public sealed class SqlContext : ISqlContext
    {
        private readonly IDictionary<string, object> additionalParameters = new Dictionary<string, object>();

        /// <summary>
        /// Returns the live dictionary, so entries callers add persist on this context.
        /// </summary>
        public IDictionary<string, object> AdditionalParameters => this.additionalParameters;
    }
}
