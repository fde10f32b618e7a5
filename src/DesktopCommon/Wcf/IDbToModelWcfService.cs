/*
 * Lists the active external apps, each given as a string.
 */
using System.Collections.Generic;

namespace Desktop.Common.Wcf
{
    public interface IDbToModelWcfService
    {
        IEnumerable<string> GetActiveExternalApps();
    }
}
