using Domain.Services.Filter.OData;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public class ODataCombinationFilterTests
{
    private sealed class Filter(string text, bool valid = true) : IODataFilter
    {
        public bool IsValid => valid;
        public FilterOperator FilterOperator { get; } = new FilterOperator();
        public IEnumerable<OperatorInfo> SupportedOperators { get; } = new List<OperatorInfo>();
        public override string ToString() => text;
    }

    private sealed class Factory(IODataFilter filter) : IODataFilterFactory
    {
        public IODataFilter CreateFilterFor(Type entityType) => filter;
    }

    [Fact]
    public void An_and_group_joins_the_filters_its_factories_give_and_skips_missing_ones()
    {
        var factory = new CompositeODataFilterFactory(
            new List<IODataFilterFactory> { new Factory(new Filter("a eq 1")), new Factory(null), new Factory(new Filter("b eq 2")), new Factory(new Filter("c eq 3")) },
            isAndGroup: true);

        var filter = factory.CreateFilterFor(typeof(object));

        Assert.Equal("a eq 1 and b eq 2 and c eq 3", filter.ToString());
        Assert.True(filter.IsValid);
    }

    [Fact]
    public void An_invalid_later_filter_makes_the_combination_invalid_and_an_or_group_joins_with_or()
    {
        var withInvalid = new ODataCombinationFilter(new[] { new Filter("a eq 1"), new Filter("b", valid: false) }, ODataCombinationFilter.LogicalOperator.And);
        var orGroup = new ODataCombinationFilter(new[] { new Filter("a eq 1"), new Filter("b eq 2") }, ODataCombinationFilter.LogicalOperator.Or);
        var firstInvalid = new ODataCombinationFilter(new[] { new Filter("a", valid: false), new Filter("b eq 2") }, ODataCombinationFilter.LogicalOperator.And);

        Assert.False(withInvalid.IsValid);
        Assert.False(firstInvalid.IsValid);
        Assert.True(orGroup.IsValid);
        Assert.Equal("a eq 1 or b eq 2", orGroup.ToString());
    }
}
