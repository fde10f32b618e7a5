#nullable disable
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Infrastructure.Data
{
    /// <summary>
    /// Stores SQL execution related context information.
    /// </summary>
    public interface ISqlContext
    {
        /// <summary>
        /// Additional information on the SQL executed.
        /// </summary>
        IDictionary<string, object> AdditionalParameters { [return: NotNull] get; }
    }
}
