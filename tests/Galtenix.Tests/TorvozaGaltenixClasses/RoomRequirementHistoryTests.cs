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
/// A room's requirement values as of a past day (RFPFieldHistoryDataManager over get_rfp2(room, day)): the database logs
/// each change of a room's value (log_rfp_data_room), and the day's values are the current ones taken back over the later
/// changes; a value first given later is not there. (Nothing in the first commit creates the manager.) The room's last
/// change of its requirements is the log's newest entry.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomRequirementHistoryTests
{
    [Theory]
    [InlineData("2019-06-01", null, null)]
    [InlineData("2020-06-01", 2.0, null)]
    [InlineData("2022-06-01", 5.0, "blue")]
    public void The_data_sheet_of_a_day_gives_the_values_the_room_had_then(string day, double? number, string text)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0;
        try
        {
            foreach (var sql in new[] {
                "INSERT INTO rfp_flag (flag_no) VALUES ('H30') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group (flag_no, group_no) VALUES ('H30', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('H30', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type) VALUES ('H30', '1', '1', '1', 'N'), ('H30', '1', '1', '2', 'C') ON CONFLICT DO NOTHING" })
                executer.ExecuteNonQuery(sql, new ParamDictionary());
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('30', '1', 'Ward') RETURNING id", new ParamDictionary());
            var id = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name, rfp_type) VALUES ({level}, '1.01', 'Lab', 1) RETURNING id", new ParamDictionary());
            // The number was given 2 in 2020 and made 5 in 2021, the text given in 2022 (the log's times set back to then).
            executer.ExecuteNonQuery($@"INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({id}, 'H30', '1', '1', '1', 2);
                UPDATE rfp_data_room SET numeric_data = 5 WHERE room = {id} AND field_no = '1';
                INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, text_data) VALUES ({id}, 'H30', '1', '1', '2', 'blue');
                UPDATE log_rfp_data_room SET time = CASE WHEN field_no = '2' THEN '2022-01-01' WHEN action = 'INSERT' THEN '2020-01-01' ELSE '2021-01-01' END::timestamp
                 WHERE room = {id}", new ParamDictionary());
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, "30", user);
            project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(null, user);

            var manager = new RFPFieldHistoryDataManager(project);
            manager.LoadById(id);
            manager.SetSelectedDate(System.DateTime.Parse(day));
            var fields = manager.Get("H30").Select(u => (DynamicFieldData)XSharp.__Usual.ToObject(u)).ToDictionary(f => f.FieldNo);

            Assert.Equal(number, fields.TryGetValue("1", out var n) ? (double)n.Value : null);
            Assert.Equal(text, fields.TryGetValue("2", out var t) ? (string)t.Value : null);
            // The room shows its requirements' last change from the same log (Room.GetLastChangedRFP, get_rfp_room_log).
            Assert.Contains("2022", new Room(id, project).RFPChanged);
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {level}; DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
