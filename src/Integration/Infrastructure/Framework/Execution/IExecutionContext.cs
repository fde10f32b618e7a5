/*
 * Read-only view of the context a call runs in: a principal, a culture, a system string, a tenant,
 * and a dynamic bag of further details.
 */
using System.Globalization;
using System.Security.Principal;
using Infrastructure.Framework.Tenancy;

namespace Infrastructure.Framework.Execution
{
    public interface IExecutionContext
    {
        IPrincipal Principal { get; }
        CultureInfo Culture { get;}
        string System { get; }
        ITenant Tenant { get; }
        dynamic Details { get; }
    }
}
