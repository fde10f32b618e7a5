/*
 * Builds one OData filter for an entity type: it asks each sub-factory for a filter, drops any
 * null results and joins the rest with "and" when IsAndGroup is true, otherwise with "or".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Services.Filter.OData;

namespace Domain.Services.Filter.OData
{
    public class CompositeODataFilterFactory : IODataFilterFactory
    {
        public CompositeODataFilterFactory(IList<IODataFilterFactory> subFactories, bool isAndGroup)
        {
            SubFactories = subFactories;
            IsAndGroup = isAndGroup;
        }

        public IList<IODataFilterFactory> SubFactories { get; }
        public bool IsAndGroup { get; }
        
        
        public IODataFilter CreateFilterFor(Type entityType)
        {
            // If every sub-factory returns null, the combination gets an empty list and so yields
            // a valid filter with empty text.
            var filter = new ODataCombinationFilter(SubFactories.Select(x => x.CreateFilterFor(entityType)).Where(x => x != null).ToList(),
                IsAndGroup ? ODataCombinationFilter.LogicalOperator.And : ODataCombinationFilter.LogicalOperator.Or);

            return filter;
        }
    }
}
