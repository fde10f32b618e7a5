using System.Reflection;
using Desktop.Common.Dialogs.Legacy;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// J038, J032: the dialog service (VulcanDialogService) disables the main window until the window its starter built
/// raises DialogClosingEvent; closing the integrity-rule list or the room-name editor raises it.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class LegacyDialogClosingTests
{
    [Theory]
    [InlineData(typeof(IntegrityRuleListWindowStarter))]
    [InlineData(typeof(RoomNameEditorViewWindowStarter))]
    public void Closing_the_window_ends_the_dialog_services_wait(System.Type starterType)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "1", LegacyProject.Tester());
            var starter = System.Activator.CreateInstance(starterType)!;
            // Start keeps the project for the dialog service, which then calls BuildWindow.
            starterType.GetField("oProject", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(starter, project);
            var dialog = (IVulcanDialog)starterType.GetMethod("BuildWindow")!.Invoke(starter, new object[] { System.IntPtr.Zero, System.Array.Empty<object>() })!;
            var closed = 0;
            dialog.DialogClosingEvent += (_, _) => closed++;

            ((VO.Window)dialog).EndWindow();

            Assert.Equal(1, closed);
        }
        finally
        {
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
