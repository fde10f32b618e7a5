using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Reports
{
    /// <summary>
    /// Has the report server build a report and opens the result.
    /// </summary>
    public interface IReportGenerator
    {
        Task GenerateAsync(int reportId, Dictionary<string, string> optionList, bool doGet = false, CancellationToken cancellationToken = default);

        Task GenerateAsync(int reportId, string options, bool doGet = false, CancellationToken cancellationToken = default);

        string GenerateFixedOptions(Dictionary<string, string> options);
    }
}
