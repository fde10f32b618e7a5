using Infrastructure;
using Infrastructure.Preferences;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

public class PasswordCheckTests
{
    private sealed class Preferences(object minimumLength) : IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue)
            => key == PasswordCheck.MinimumLengthPreference && minimumLength != null ? minimumLength : defaultValue;

        public void SetDatabasePreferenceValue(string key, string value) { }
    }

    [Fact]
    public void A_strong_password_has_the_minimum_length_with_letters_and_digits()
    {
        var check = new PasswordCheck(new Preferences(null));

        Assert.True(check.IsStrongPassword("galtenix1"));
        Assert.False(check.IsStrongPassword("galtnx1"));
        Assert.False(check.IsStrongPassword("galtenixx"));
        Assert.False(check.IsStrongPassword("123456789"));
        Assert.False(check.IsStrongPassword(null));

        // The database sets the minimum length.
        var longer = new PasswordCheck(new Preferences("12"));
        Assert.Equal(12, longer.MinimumLength);
        Assert.False(longer.IsStrongPassword("galtenix1"));
        Assert.True(longer.IsStrongPassword("galtenix1234"));
    }
}
