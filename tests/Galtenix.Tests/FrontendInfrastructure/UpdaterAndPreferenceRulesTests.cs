using Frontend.Infrastructure.Preferences;
using Frontend.Infrastructure.Updates;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class UpdaterAndPreferenceRulesTests
{
    private sealed class Updater(bool installed) : AppUpdaterBase(new string[0])
    {
        public bool Decide(string disableAutoUpdate, out string reason) => ShouldAutoUpdate(disableAutoUpdate, out reason);
        public override void CheckAndDownloadUpdates() { }
        public override void RestartForUpdates(string[] restartArgs = null) { }
        protected override bool IsSelfUpdating() => installed;
    }

    [Theory]
    [InlineData(null, true, true)]
    [InlineData("", true, true)]
    [InlineData("0", true, true)]
    [InlineData("1", true, false)]
    [InlineData("True", true, false)]
    [InlineData(null, false, false)]
    public void The_client_updates_itself_only_when_installed_and_not_disabled_in_the_registry(string disableAutoUpdate, bool installed, bool expected)
    {
        var enabled = new Updater(installed).Decide(disableAutoUpdate, out var reason);

        Assert.Equal(expected, enabled);
        Assert.Equal(expected, reason == null);
    }

    private sealed class Preferences(Dictionary<string, object> values) : IUserPreferenceService
    {
        public object GetPreference(string key, object defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => values[key] = value;
    }

    [Fact]
    public void Preferences_stored_as_text_or_registry_numbers_read_as_the_type_asked_for()
    {
        IUserPreferenceService preferences = new Preferences(new Dictionary<string, object>
        {
            ["archicad-addon-skip-installation"] = 1,
            ["hide-function-program"] = "0",
            ["enable-graphical-function-planner"] = "yes",
            ["UpdateServer"] = "https://updates.example.invalid/galtenix",
            ["broken"] = "maybe",
        });

        Assert.True(preferences.GetPreference("archicad-addon-skip-installation", false));
        Assert.False(preferences.GetPreference("hide-function-program", true));
        Assert.True(preferences.GetPreference("enable-graphical-function-planner", false));
        Assert.Equal("https://updates.example.invalid/galtenix", preferences.GetPreferenceValue("UpdateServer"));
        Assert.Equal("", preferences.GetPreferenceValue("missing"));
        Assert.True(preferences.GetPreference("broken", true));
        Assert.Null(preferences.GetPreferenceNullableBool("broken"));
        Assert.Null(preferences.GetPreferenceNullableBool("missing"));
    }
}
