using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The room-template Excel update (029 RoomTemplateExcelUpdaterDialog) reads a template's data sheet
/// through StdRFPFieldDataManager (get_rfp2): the template's own values, and its zone's values read-only.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomTemplateDataSheetTests
{
    [Fact]
    public void A_templates_data_sheet_gives_its_values_and_its_zones_read_only()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int template = 0, zoneType = 0;
        try
        {
            foreach (var sql in new[] {
                "INSERT INTO rfp_flag (flag_no) VALUES ('T35') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group (flag_no, group_no) VALUES ('T35', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('T35', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type) VALUES ('T35', '1', '1', '1', 'N'), ('T35', '1', '1', '2', 'C') ON CONFLICT DO NOTHING" })
                executer.ExecuteNonQuery(sql, new ParamDictionary());
            // Templates draw their ids from room_id_seq, as StandardRoom.Save does.
            template = (int)executer.ExecuteScalar("INSERT INTO standard_room (id, room_func_no, name, template_type) VALUES (nextval('room_id_seq'), 'R-35', 'Ward', 'R') RETURNING id", new ParamDictionary());
            zoneType = (int)executer.ExecuteScalar("INSERT INTO zone_type (name) VALUES ('Hygiene-35') RETURNING id", new ParamDictionary());
            var zone = (int)executer.ExecuteScalar($"INSERT INTO zone (zone_type, name) VALUES ({zoneType}, 'Clean') RETURNING id", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO zone_std_room_map VALUES ({template}, {zoneType}, {zone})", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO rfp_data_std_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({template}, 'T35', '1', '1', '1', 4)", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO rfp_data_zone (zone_type, zone, flag_no, group_no, group_element_no, field_no, text_data) VALUES ('Hygiene-35', 'Clean', 'T35', '1', '1', '2', 'sterile')", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "35", user);
            // The client's layout provider (bound to IWindowCacheProvider at the start).
            project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(null, user);

            var manager = new StdRFPFieldDataManager(project) { Item = new StandardRoom(template, project, true) };
            var fields = manager.Get("T35").Select(u => (DynamicFieldData)XSharp.__Usual.ToObject(u)).ToDictionary(f => f.FieldNo);

            Assert.Equal(4, (int)(double)fields["1"].Value);
            Assert.False(fields["1"].ReadOnly);
            Assert.Equal(("sterile", true), ((string)fields["2"].Value, fields["2"].ReadOnly));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM rfp_data_zone WHERE zone_type = 'Hygiene-35'", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM standard_room WHERE id = {template}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM zone_type WHERE id = {zoneType}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
