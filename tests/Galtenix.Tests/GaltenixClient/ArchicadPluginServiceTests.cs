using ArchicadPluginInstaller;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Galtenix.Client;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

public class ArchicadPluginServiceTests
{
    private sealed class FakeInstaller : IInstaller
    {
        public bool UpToDate;
        public bool AnyInstalled;
        public bool ArchicadClosed = true;
        public List<string> Missing = new();
        public bool AllAddOnInstalledAndUpToDate() => UpToDate;
        public bool AnyAddOnInstalled() => AnyInstalled;
        public IReadOnlyList<string> GetInstanceNamesForInstallation() => Missing;
        public bool EnsureArchiCADNotRunning() => ArchicadClosed;
        public InstallationResult Install() => throw new InvalidOperationException("the client starts the installer program instead");
        public InstallationResult Uninstall() => throw new InvalidOperationException();
    }

    private sealed class Admin(bool isAdmin) : IIdentity
    {
        public bool CanClaimAdministratorPrivilege() => isAdmin;
    }

    private sealed class Preferences : IUserPreferenceService
    {
        public readonly Dictionary<string, object> Values = new();
        public object GetPreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => Values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => Values[key] = value;
    }

    private sealed class Dialogs(TaskDialogCommonButtons answer, bool remember) : ITaskDialogService
    {
        public TaskDialogOptions Shown;
        public TaskDialogResultSet ShowTaskDialog(TaskDialogOptions options)
        {
            Shown = options;
            return new TaskDialogResultSet(answer, null, remember);
        }
    }

    private sealed class Runner : IShellProcessRunner
    {
        public List<string> Runs = new();
        public bool RunProgram(string fileName, string arguments, out int exitCode)
        {
            Runs.Add(fileName + " " + arguments);
            exitCode = 0;
            return true;
        }

        public bool IsProcessRunning(string processName) => false;
    }

    [Fact]
    public void An_administrator_who_says_yes_gets_the_installer_program_started_with_install_switch()
    {
        var installer = new FakeInstaller { Missing = { "ArchiCAD 24.0.0 INT R1", "ArchiCAD 25.0.0 INT R1" } };
        var preferences = new Preferences();
        var dialogs = new Dialogs(TaskDialogCommonButtons.Yes, remember: true);
        var runner = new Runner();

        new ArchicadPluginService(installer, new Admin(true), preferences, dialogs, runner).Install();

        Assert.Contains("* ArchiCAD 25.0.0 INT R1", dialogs.Shown.Content);
        Assert.Equal(new[] { "ArchicadPluginInstaller.exe -i" }, runner.Runs);
        // Remembering Yes clears an earlier skip.
        Assert.Equal(0, preferences.Values["archicad-addon-skip-installation"]);
    }

    [Fact]
    public void The_offer_is_not_made_or_not_acted_on_when_a_guard_says_no()
    {
        void Run(FakeInstaller installer, bool admin, Preferences preferences, Dialogs dialogs, bool expectDialog)
        {
            var runner = new Runner();
            new ArchicadPluginService(installer, new Admin(admin), preferences, dialogs, runner).Install();
            Assert.Empty(runner.Runs);
            Assert.Equal(expectDialog, dialogs.Shown != null);
        }

        FakeInstaller Missing() => new FakeInstaller { Missing = { "ArchiCAD 24.0.0 INT R1" } };
        Preferences Skip(string key) { var p = new Preferences(); p.Values[key] = "1"; return p; }

        Run(Missing(), admin: true, Skip("addon-skip-installation"), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: false);
        Run(Missing(), admin: false, new Preferences(), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: false);
        Run(new FakeInstaller { UpToDate = true, Missing = { "x" } }, admin: true, new Preferences(), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: false);
        Run(Missing(), admin: true, Skip("archicad-addon-skip-installation"), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: false);
        Run(new FakeInstaller(), admin: true, new Preferences(), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: false);
        // Installed already and the user keeps ArchiCAD open: nothing is started.
        var open = Missing();
        open.AnyInstalled = true;
        open.ArchicadClosed = false;
        Run(open, admin: true, new Preferences(), new Dialogs(TaskDialogCommonButtons.Yes, false), expectDialog: true);

        // No, remembered: the ArchiCAD-specific skip is stored.
        var preferences = new Preferences();
        Run(Missing(), admin: true, preferences, new Dialogs(TaskDialogCommonButtons.No, true), expectDialog: true);
        Assert.Equal(1, preferences.Values["archicad-addon-skip-installation"]);
    }
}
