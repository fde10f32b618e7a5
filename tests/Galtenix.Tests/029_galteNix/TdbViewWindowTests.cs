using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The Midafen window's toolbar (J056) from the menu action table the client's start fills
/// (AppData.InitActions): each of the buttons TdbViewWindow._AddTdbCompSysToolbar appends is built and
/// registers the window method its action names. The window itself reads registry preferences while
/// it is made, which this machine lacks, so its toolbar calls are made here as it makes them.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbViewWindowTests
{
    [Fact]
    public void Each_toolbar_button_is_built_from_the_action_table_and_names_its_window_method()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "2902", user);
            user.TdbRights = PermissionLevel.Write;
            ((AppData)project.VOAppData).InitActions();
            var menu = new _Menu(new __Usual(project), 6);
            var toolbar = new _ToolbarWithIcons(new __Usual(project), 6);

            foreach (var (aid, method) in new[]
                     {
                         (1230, nameof(TdbViewWindow.AddComponent)), (1240, nameof(TdbViewWindow.AddSystem)), (1239, nameof(TdbViewWindow.Save)),
                         (1301, nameof(TdbViewWindow.OpenTdbMaintenanceWindow)), (1154, nameof(TdbViewWindow.OpenSupplierWindow)),
                         (1292, nameof(TdbViewWindow.SearchAdvanced)), (1263, nameof(TdbViewWindow.ChooseDefaultContractNo)),
                         (1390, nameof(TdbViewWindow.ImportSystemsAndComponentsFromExcel)),
                     })
            {
                Assert.Equal(aid, toolbar.AppendItemAID(aid, new Resource_IDT_DOCUMENT(), menu));
                Assert.Equal(method.ToUpperInvariant(), menu.GetItemSymbol(aid).ToString().ToUpperInvariant());
            }
        }
        finally
        {
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
