using System.IO.Abstractions;
using System.IO.Abstractions.TestingHelpers;
using ArchicadPluginInstaller;
using ArchicadPluginInstaller.Configuration;
using DotNetWindowsRegistry;
using Ninject;
using Xunit;

namespace Galtenix.Tests.ArchicadPluginInstallerTests;

public class InstallerTests
{
    private const string Source = "/galtenix";
    private const string Home24 = "/apps/ArchiCAD 24";
    private const string Instance24 = "ArchiCAD 24.0.0 INT R1";

    private readonly MockFileSystem fileSystem = new MockFileSystem(new Dictionary<string, MockFileData>(), Source);
    private readonly InMemoryRegistry registry = new InMemoryRegistry();

    /// <summary>
    /// The installer program's container (ArchicadPluginModule), on a fake registry and file system.
    /// </summary>
    private IKernel CreateKernel()
    {
        var kernel = new StandardKernel(new ArchicadPluginModule());
        kernel.Rebind<IFileSystem>().ToConstant(fileSystem);
        kernel.Rebind<IRegistry>().ToConstant(registry);
        return kernel;
    }

    private void AddInstance(string product, string name, string exePath, string language = null, string addOnManagerPath = null)
    {
        var key = registry.CurrentUser.CreateSubKey($@"Software\GRAPHISOFT\{product}\{name}");
        key.SetValue(string.Empty, exePath);
        if (language != null)
        {
            key.SetValue("language", language);
        }

        if (addOnManagerPath != null)
        {
            key.CreateSubKey("Add-On Manager").SetValue("Actual Path", addOnManagerPath);
        }

        fileSystem.AddFile(exePath, new MockFileData("exe"));
    }

    [Fact]
    public void Install_copies_the_add_on_and_its_library_into_each_archicad_and_uninstall_removes_them()
    {
        AddInstance("ArchiCAD-64", Instance24, $"{Home24}/ARCHICAD.exe", "INT");
        fileSystem.AddDirectory($"{Home24}/Add-Ons");
        fileSystem.AddFile($"{Source}/galteNixAddIn24_x64.apx", new MockFileData("apx v1"));
        fileSystem.AddFile($"{Source}/INT/galteNixAddIn24_x64.apx.mui", new MockFileData("mui"));
        fileSystem.AddFile($"{Source}/galteNixInteroperability24_x64.dll", new MockFileData("dll"));
        using var kernel = CreateKernel();
        var installer = kernel.Get<IInstaller>();

        Assert.False(installer.AllAddOnInstalledAndUpToDate());
        Assert.False(installer.AnyAddOnInstalled());
        Assert.Equal(new[] { Instance24 }, installer.GetInstanceNamesForInstallation());

        var result = installer.Install();

        Assert.True(result.Success);
        Assert.Equal(new[] { Instance24 }, result.HandledInstances);
        Assert.Equal("apx v1", fileSystem.File.ReadAllText($"{Home24}/Add-Ons/galteNixAddIn24_x64.apx"));
        Assert.True(fileSystem.File.Exists($"{Home24}/Add-Ons/INT/galteNixAddIn24_x64.apx.mui"));
        Assert.True(fileSystem.File.Exists($"{Home24}/galteNixInteroperability24_x64.dll"));
        Assert.Equal(Source, registry.GetValue(@"HKEY_CURRENT_USER\Software\galteNix", "archicad-addon-galtenix-folder-path", null));
        Assert.True(installer.AllAddOnInstalledAndUpToDate());
        Assert.Empty(installer.GetInstanceNamesForInstallation());

        // A newer add-on beside the installer makes the installed one outdated.
        fileSystem.File.WriteAllText($"{Source}/galteNixAddIn24_x64.apx", "apx v2");
        Assert.False(installer.AllAddOnInstalledAndUpToDate());
        Assert.Equal(new[] { Instance24 }, installer.GetInstanceNamesForInstallation());

        var removal = installer.Uninstall();

        Assert.True(removal.Success);
        Assert.False(fileSystem.File.Exists($"{Home24}/Add-Ons/galteNixAddIn24_x64.apx"));
        Assert.False(fileSystem.File.Exists($"{Home24}/galteNixInteroperability24_x64.dll"));
        Assert.False(installer.AnyAddOnInstalled());
    }

    [Fact]
    public void Installations_are_found_by_product_version_and_add_on_folder_rules()
    {
        // Add-On Manager's path wins when it exists.
        AddInstance("ArchiCAD-64", "ArchiCAD 23.0.0 GER R1", "/apps/AC23/ARCHICAD.exe", "GER", "/addons/ac23");
        fileSystem.AddDirectory("/addons/ac23");
        // The language's folder name under the home folder.
        AddInstance("ArchiCAD-64", "ArchiCAD 22.0.0 FRA R1", "/apps/AC22/ARCHICAD.exe", "fra");
        fileSystem.AddDirectory("/apps/AC22/Extensions");
        fileSystem.AddDirectory("/apps/AC22/Add-Ons");
        // Unknown language: every known name is tried.
        AddInstance("ArchiCAD", "ArchiCAD 21.0.0 R1", "/apps/AC21/ARCHICAD.exe");
        fileSystem.AddDirectory("/apps/AC21/Dodatki");
        // No Add-On folder: listed, but invalid, with what was searched.
        AddInstance("ArchiCAD-64", "ArchiCAD 20.0.0 GER R1", "/apps/AC20/ARCHICAD.exe", "GER");
        // Not listed: unsupported version, a name without a version, a missing executable, another product.
        AddInstance("ArchiCAD-64", "ArchiCAD 16.0.0 GER R1", "/apps/AC16/ARCHICAD.exe", "GER");
        AddInstance("ArchiCAD-64", "ArchiCAD Viewer", "/apps/ACV/ARCHICAD.exe", "GER");
        registry.CurrentUser.CreateSubKey(@"Software\GRAPHISOFT\ArchiCAD-64\ArchiCAD 24.0.0 GER R1").SetValue(string.Empty, "/apps/gone/ARCHICAD.exe");
        AddInstance("BIMx", "ArchiCAD 24.0.0 GER R1", "/apps/BIMx/BIMx.exe", "GER");
        using var kernel = CreateKernel();

        var instances = kernel.Get<IArchicadInstancesProvider>().GetInstances().ToDictionary(i => i.FullName);

        Assert.Equal(new[] { "ArchiCAD 20.0.0 GER R1", "ArchiCAD 21.0.0 R1", "ArchiCAD 22.0.0 FRA R1", "ArchiCAD 23.0.0 GER R1" }, instances.Keys.OrderBy(k => k));
        Assert.Equal("/addons/ac23", instances["ArchiCAD 23.0.0 GER R1"].AddOnFolderPath);
        Assert.Equal("/apps/AC22/Extensions", instances["ArchiCAD 22.0.0 FRA R1"].AddOnFolderPath);
        Assert.Equal("/apps/AC21/Dodatki", instances["ArchiCAD 21.0.0 R1"].AddOnFolderPath);
        Assert.Equal("21", instances["ArchiCAD 21.0.0 R1"].Version);
        var invalid = instances["ArchiCAD 20.0.0 GER R1"];
        Assert.False(invalid.IsValid);
        Assert.Contains("/apps/AC20/Add-Ons", invalid.AddOnFolderError);
    }

    [Fact]
    public void Install_reports_an_archicad_without_add_on_folder_and_installs_the_others()
    {
        AddInstance("ArchiCAD-64", Instance24, $"{Home24}/ARCHICAD.exe", "INT");
        fileSystem.AddDirectory($"{Home24}/Add-Ons");
        AddInstance("ArchiCAD-64", "ArchiCAD 25.0.0 GER R1", "/apps/AC25/ARCHICAD.exe", "GER");
        foreach (var version in new[] { "24", "25" })
        {
            fileSystem.AddFile($"{Source}/galteNixAddIn{version}_x64.apx", new MockFileData("apx"));
            fileSystem.AddFile($"{Source}/galteNixInteroperability{version}_x64.dll", new MockFileData("dll"));
        }

        using var kernel = CreateKernel();

        var result = kernel.Get<IInstaller>().Install();

        Assert.False(result.Success);
        Assert.Equal(new[] { Instance24 }, result.HandledInstances);
        Assert.Contains(result.Errors, e => e.Contains("/apps/AC25/Add-Ons"));
    }
}
