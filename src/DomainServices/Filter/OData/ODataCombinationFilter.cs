/*
 * Joins several OData filters into one query string with a single logical operator. The string is
 * built once in the constructor and cached for ToString. A private immutable summary is folded
 * over the filters: each step appends the next filter's text, combines validity and keeps the
 * first non-null operator data. Validity, FilterOperator and SupportedOperators are set on the
 * public properties while the string is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Services.Filter.OData;

namespace Domain.Services.Filter.OData
{
    /// <summary>
    /// Pairs a display label with a delegate that produces filter text on demand.
    /// </summary>
    public class OperatorInfo
    {
        public OperatorInfo(Func<string> filterCreator, string operatorLabel)
        {
            FilterCreator = filterCreator;
            OperatorLabel = operatorLabel;
        }

        public Func<string> FilterCreator { get; }
        public string OperatorLabel { get; }
    }
    
    public class ODataCombinationFilter : IODataFilter
    {
        public enum LogicalOperator
        {
            And,
            Or
        }
        
        private readonly IEnumerable<IODataFilter> filters;
        private readonly LogicalOperator logicalOperator;
        /// <summary>
        /// Set once in the constructor, so ToString never rebuilds it.
        /// </summary>
        private readonly string filterString;

        /// <summary>
        /// Immutable accumulator: Add returns a new summary instead of changing this one, so each
        /// fold step builds on the previous result.
        /// </summary>
        private sealed class FilterSummary
        {
            public FilterSummary(IODataFilter first)
            {
                Query = first.ToString();
                IsValid = first.IsValid;
                SupportedOperators = first.SupportedOperators;
                FilterOperator = first.FilterOperator;
            }

            private FilterSummary(FilterSummary current, string operatorString, IODataFilter filter)
            {
                // One invalid filter makes the whole combination invalid.
                IsValid = current.IsValid && filter.IsValid;
                // No parentheses are added, so "A" and "B" joined with "or" give "A or B".
                Query = current.Query + " " + operatorString + " " + filter.ToString();
                // The first non-null value wins, starting from the values the seed summary holds.
                SupportedOperators = current.SupportedOperators ?? filter.SupportedOperators;
                FilterOperator = current.FilterOperator ?? filter.FilterOperator;
            }

            public string Query { get; }
            public bool IsValid { get; }
            public IEnumerable<OperatorInfo> SupportedOperators { get; }
            public FilterOperator FilterOperator { get; }

            public FilterSummary Add(string operatorString, IODataFilter filter)
            {
                return new FilterSummary(this, operatorString, filter);
            }
        }

        public ODataCombinationFilter(IEnumerable<IODataFilter> filters, LogicalOperator logicalOperator)
        {
            this.filters = filters;
            this.logicalOperator = logicalOperator;
            // The public properties are only filled inside this call, so they hold their values
            // once construction finishes.
            filterString = GenerateFilterString();
        }
        
        public FilterOperator FilterOperator { get; private set; }
        public IEnumerable<OperatorInfo> SupportedOperators { get; private set; }
        public bool IsValid { get; private set; }

        public override string ToString()
        {
            return filterString;
        }

        private string GenerateFilterString()
        {
            // Reuses the sequence when it is already an array, so it is enumerated at most once.
            var filtersArray = filters as IODataFilter[] ?? filters.ToArray();

            // With no filters the result is valid with empty text, and SupportedOperators and
            // FilterOperator keep their defaults.
            if (!filtersArray.Any())
            {
                IsValid = true;
                return string.Empty;
            }
            
            string operatorString;
            switch (logicalOperator)
            {
                case LogicalOperator.And:
                    operatorString = "and";
                    break;
                case LogicalOperator.Or:
                    operatorString = "or";
                    break;
                // Any other operator marks the filter invalid and returns an empty
                // string.
                default:
                    IsValid   = false;
                    return string.Empty;
            }

            // The first filter seeds the fold, so a single filter yields its own text with no
            // operator added.
            var first = filtersArray.First();
            var rest  = filtersArray.Skip(1);

            // The summary starts from the first filter's values. Three
            // filters A, B and C give "A and B and C".
            var summary = rest.Aggregate(new FilterSummary(first), (sum, filter) => sum.Add(operatorString, filter));

            // Copies the folded results onto the properties, which have private setters.
            IsValid = summary.IsValid;
            SupportedOperators = summary.SupportedOperators;
            FilterOperator = summary.FilterOperator;
            
            return summary.Query;
        }
    }
}
