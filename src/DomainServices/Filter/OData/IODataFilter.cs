/*
 * Contract for an OData filter: query text through ToString, a validity flag and operator data.
 */
using System.Collections.Generic;

namespace Domain.Services.Filter.OData
{
    public interface IODataFilter
    {
        bool IsValid { get; }
        FilterOperator FilterOperator { get; }
        IEnumerable<OperatorInfo> SupportedOperators { get; }
        string ToString();
    }
}
