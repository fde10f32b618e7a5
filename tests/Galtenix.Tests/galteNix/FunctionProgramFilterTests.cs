using Domain.DynGui;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// Choosing an element in the function programme's field tree filters the flag window to that
/// element's fields (GUICacheContainerLevel.CacheFilter).
/// </summary>
public class FunctionProgramFilterTests
{
    [Fact]
    public void An_element_level_filters_to_its_own_fields()
    {
        var group = new GroupCache(new FlagCache(null, "Room", "20", true, 1, null), "1", false, "", "Group", 1, 1, null);
        var chosen = new GroupElementCache(group, "1", "Area", "", 1, null, 0);
        var level = new GUICacheContainerLevel(chosen, chosen.Name, null);

        var filter = level.CacheFilter;

        Assert.True(filter.Include(new FieldCache(chosen)));
        Assert.False(filter.Include(new FieldCache(new GroupElementCache(group, "2", "Height", "", 2, null, 0))));
    }
}
