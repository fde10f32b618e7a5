using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The room data sheet's default view filter as the project's room manager loads it (at its
/// start for room users, and again after the view-filter admin window saved): the one default view
/// type's filter shows the group elements stored for it, with their groups and flags, and no others.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RfpViewFilterTests
{
    [Fact]
    public void The_default_view_filter_shows_the_elements_stored_for_the_default_type_only()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO rfp_view_type (type, default_type) VALUES ('Ward-31', true), ('Lab-31', false)", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO rfp_view (type, flag_no, group_no, group_element_no) VALUES ('Ward-31', '31', '1', '2'), ('Lab-31', '31', '1', '3')", new ParamDictionary());
            var project = LegacyProject.Open(executer, "31", LegacyProject.Tester());
            var manager = (RoomManager)project.RoomManager;
            var window = new WindowCache("RFP", true);
            var flag = window.CreateFlag();
            flag.FlagNo = "31";
            var group = flag.CreateGroup();
            group.GroupNo = "1";
            var shown = group.CreateGroupElement();
            shown.GroupElementNo = "2";
            var other = group.CreateGroupElement();
            other.GroupElementNo = "3";

            manager.LoadRfpViewFilter();

            var filter = manager.CurrentRfpViewFilter;
            Assert.Equal("Ward-31", filter.ViewType);
            Assert.True(filter.Include(flag) && filter.Include(group) && filter.Include(shown));
            Assert.False(filter.Include(other));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM rfp_view_type WHERE type IN ('Ward-31', 'Lab-31')", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void Cancelling_the_save_prompt_of_the_admin_window_keeps_the_shown_type_in_the_combo_box()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            foreach (var sql in new[] {
                "INSERT INTO rfp_flag (flag_no) VALUES ('R38') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group (flag_no, group_no, group_label) VALUES ('R38', '1', 'Power') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('R38', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type, field_label) VALUES ('R38', '1', '1', '1', 'N', 'Sockets') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_view_type (type) VALUES ('Ward-38'), ('Lab-38')" })
                executer.ExecuteNonQuery(sql, new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "38", user);
            user.RoomRights = Domain.PermissionLevel.Read;
            project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(
                new Desktop.Common.DynGui.Manager.WindowCacheFactory(null!, executer, null!, () => user), user);
            var window = new RfpViewAdminWindow(null!, project);
            T Field<T>(Type type, object owner, string name) => (T)type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(owner)!;
            var detail = Field<DynamicViewFilterAdminDetailWindow>(typeof(DynamicViewFilterAdminWindow), window, "oDetail");
            var trees = Field<DynamicViewFilterSelectionWindow>(typeof(DynamicViewFilterAdminWindow), window, "oTrees");
            var combo = Field<VO.ComboBox>(typeof(DynamicViewFilterAdminDetailWindow), detail, "oViewsCB");
            combo.Value = "Ward-38";
            detail.ListBoxSelect(new VO.ControlEvent(combo));
            trees.AddAll(); // an unsaved change to the ward's filter
            Assert.True(trees.HasChanged);

            VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYCANCEL; // save the changes? cancel
            combo.Value = "Lab-38";
            detail.ListBoxSelect(new VO.ControlEvent(combo));

            Assert.True(trees.HasChanged);
            Assert.Equal("Ward-38", (string)combo.Value);
        }
        finally
        {
            VO.TextBox.Answer = null;
            executer.ExecuteNonQuery("DELETE FROM rfp_view_type WHERE type IN ('Ward-38', 'Lab-38')", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
