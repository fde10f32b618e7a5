/*
 * Contract for producing an OData filter for an entity type.
 */
using System;

namespace Domain.Services.Filter.OData
{
    public interface IODataFilterFactory
    {
        IODataFilter CreateFilterFor(Type entityType);
    }
}
