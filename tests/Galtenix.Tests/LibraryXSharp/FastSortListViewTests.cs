using Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.LibraryXSharp;

public class FastSortListViewTests
{
    [Fact]
    public void The_sort_rule_compares_numbers_with_numeric_text_by_value_puts_empty_first_and_turns_with_the_direction()
    {
        var list = new FastSortListView();

        Assert.Equal(1, (int)list.SortRule("10", 9));
        Assert.Equal(-1, (int)list.SortRule("", "a"));
        Assert.Equal(0, (int)list.SortRule("abc", "abc"));
        Assert.Equal(-1, (int)list.SortRule(new __Date(2024, 1, 31), new __Date(2024, 2, 1)));

        list.lDescend = true;
        Assert.Equal(-1, (int)list.SortRule("10", 9));
    }
}
