using Domain;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class PermissionTests
{
    [Theory]
    [InlineData(PermissionLevel.FullAccess, true, true, true)]
    [InlineData(PermissionLevel.Write, true, true, true)]
    [InlineData(PermissionLevel.Limited, false, true, true)]
    [InlineData(PermissionLevel.Read, false, false, true)]
    [InlineData(PermissionLevel.None, false, false, false)]
    [InlineData((PermissionLevel)0, false, false, false)]
    public void A_lower_level_grants_every_right_of_the_higher_ones(PermissionLevel level, bool write, bool limited, bool read)
    {
        Assert.Equal(write, level.HasWritePermission());
        Assert.Equal(limited, level.HasLimitedPermission());
        Assert.Equal(read, level.HasReadPermission());
    }
}
