using Integration.Concepts.Components.Concepts;
using Xunit;

namespace Galtenix.Tests.Integration;

public class GenericKeyTests
{
    private sealed class NameKey(string value, bool caseSensitive = false) : GenericKey<string>(value, caseSensitive);

    [Fact]
    public void Keys_compare_ignoring_case_unless_case_sensitive_and_empty_keys_never_match()
    {
        Assert.Equal(new NameKey("Room-1"), new NameKey("ROOM-1"));
        Assert.Equal(new NameKey("Room-1").GetHashCode(), new NameKey("ROOM-1").GetHashCode());
        Assert.NotEqual(new NameKey("Room-1", true), new NameKey("ROOM-1", true));
        Assert.False(new NameKey(" ") == new NameKey(" "));
        Assert.False(new NameKey(null).Equals(new NameKey(null)));
    }
}
