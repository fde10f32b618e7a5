using System.Globalization;
using Frontend.Infrastructure.DI;
using Infrastructure.Preferences;
using Ninject;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// The add-in's spell-checking culture comes from the container's IDatabaseLanguage: the culture
/// of the database preference "language", else the current UI culture.
/// </summary>
public class DatabaseLanguageTests
{
    private sealed class Preferences : IDbPreferenceService
    {
        public string Language;

        public object GetDatabasePreference(string key, object defaultValue) => key == "language" && Language != null ? Language : defaultValue;

        public void SetDatabasePreferenceValue(string key, string value) => Language = value;
    }

    [Theory]
    [InlineData("nb-NO", "nb-NO")]
    [InlineData(null, null)]
    [InlineData("not a culture!", null)]
    public void DefaultCultureFollowsTheDatabaseLanguagePreference(string language, string expected)
    {
        using var kernel = new StandardKernel(new FrontendInfrastructureModule());
        kernel.Bind<IDbPreferenceService>().ToConstant(new Preferences { Language = language });

        var culture = kernel.Get<IDatabaseLanguage>().GetDefaultCultureInfo();

        Assert.Equal(expected ?? CultureInfo.CurrentUICulture.Name, culture.Name);
    }
}
