using Integration.Concepts.Syntax;
using Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts;
using Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// Where the installer puts the add-in for an ArchiCAD installation (the registry's add-on
/// folder, else the home folder's add-on folder under the installation's localised name).
/// </summary>
public class AddOnFolderPathTests
{
    private static GetAddOnFolderPathImpl Folders(string registryAddOnFolder, Locale? locale, params string[] existingFolders)
        => new GetAddOnFolderPathImpl(
            AddOnFolderNamesRegister.Instance,
            name => registryAddOnFolder == null ? Maybe<string>.Nothing : Maybe.AThing(registryAddOnFolder),
            name => Maybe.AThing("/ac25"),
            name => locale == null ? Maybe<Locale>.Nothing : Maybe.AThing(locale.Value),
            (home, child) => home + "/" + child,
            path => existingFolders.Contains(path));

    [Fact]
    public void The_registrys_add_on_folder_wins_while_it_exists_else_the_home_folders_folder_named_for_the_locale()
    {
        Assert.Equal("/custom", Folders("/custom", Locale.FRA, "/custom", "/ac25/Extensions").GetAddOnFolderPath("ArchiCAD 25 FRA").Value);
        Assert.Equal("/ac25/Extensions", Folders("/custom", Locale.FRA, "/ac25/Add-Ons", "/ac25/Extensions").GetAddOnFolderPath("ArchiCAD 25 FRA").Value);
        // Without a known locale every localised name is tried.
        Assert.Equal("/ac25/Dodatki", Folders(null, null, "/ac25/Dodatki").GetAddOnFolderPath("ArchiCAD 25").Value);
    }

    [Fact]
    public void With_no_such_folder_the_error_lists_the_folders_searched()
    {
        var result = Folders(null, Locale.FRA, "/ac25/Add-Ons").GetAddOnFolderPath("ArchiCAD 25 FRA");

        Assert.False(result.HasValue);
        Assert.Contains("/ac25/Extensions", result.Exception.Message);
        Assert.DoesNotContain("/ac25/Add-Ons", result.Exception.Message);
    }
}
