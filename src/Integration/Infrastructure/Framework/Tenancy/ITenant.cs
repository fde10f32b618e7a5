/*
 * Tenant contract that exposes its details as a write-once expando object.
 */
using Infrastructure.Framework.Execution;

namespace Infrastructure.Framework.Tenancy
{
    public interface ITenant 
    {
        WriteOnceExpandoObject Details { get; }
    }
}
