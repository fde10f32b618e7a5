using Domain.DynGui;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The room search's data-sheet condition (RFPSearchAttribute, offered by RoomSearchViewWindow): its join gives each
/// room of the project the field's value as the room shows it (its own or its standard room's), and its condition keeps
/// the rooms whose value meets it; several conditions each join under an alias of their own.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RfpSearchAttributeTests
{
    [Fact]
    public void A_data_sheet_condition_finds_the_rooms_of_the_project_whose_value_meets_it()
    {
        using var db = new NpgsqlTestExecuter(TestDatabase.Open());
        int level = 0, other = 0, template = 0;
        try
        {
            level = (int)db.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('S20', '1', 'Ward') RETURNING id", new ParamDictionary());
            other = (int)db.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('S20x', '1', 'Ward') RETURNING id", new ParamDictionary());
            template = (int)db.ExecuteScalar("INSERT INTO standard_room (id, room_func_no, name) VALUES (nextval('room_id_seq'), 'R-S20', 'Lab') RETURNING id", new ParamDictionary());
            int Room(int at, string no, int type) => (int)db.ExecuteScalar(
                $"INSERT INTO room (level, room_func_no, name, rfp_type, rfp_standard_room) VALUES ({at}, '{no}', 'Room', {type}, {template}) RETURNING id", new ParamDictionary());
            var (own, standards, low, elsewhere) = (Room(level, "1", 1), Room(level, "2", 2), Room(level, "3", 1), Room(other, "4", 1));
            db.ExecuteNonQuery($@"INSERT INTO rfp_data_std_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({template}, 'S20', '1', '1', '1', 5);
                INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES
                ({own}, 'S20', '1', '1', '1', 4), ({low}, 'S20', '1', '1', '1', 2), ({elsewhere}, 'S20', '1', '1', '1', 9);
                INSERT INTO rfp_data_std_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({template}, 'S2', '01', '1', '1', 9);
                INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, numeric_data) VALUES ({own}, 'S2', '01', '1', '1', 1), ({low}, 'S2', '01', '1', '1', 1)", new ParamDictionary());
            var project = LegacyProject.Open(db, "S20", LegacyProject.Tester());
            RFPSearchAttribute Condition(string flagNo, string groupNo)
            {
                var element = new GroupElementCache(new GroupCache(new FlagCache(null, "Flag", flagNo, true, 1, ""), groupNo, false, "", "Group", 1, 1, ""), "1", "Element", "", 1, "", 0);
                var field = new FieldCache(element, "1", "", FieldDataType.Float, 0, false, "", new object[0], new string[0], 0, false, "", false, false, "Sockets", 1, 1, "", 0, 0, 0, "", 0);
                return new RFPSearchAttribute(project, "") { FieldCache = field };
            }
            List<int> Found(string sql, __Array parameters)
            {
                var query = new SQLQuery(sql, parameters);
                var found = new List<int>();
                for (; !query.EOF; query.Skip(1))
                    found.Add((int)query.FieldGet(1));
                query.Close();
                return found;
            }
            var condition = Condition("S20", "1");

            var parameters = new __Array();
            var sql = "SELECT r.id FROM room r JOIN " + condition.GetFromJoinClause(parameters) + " WHERE " + condition.GetWhereCondition(parameters, ">=", 3) + " ORDER BY r.id";
            Assert.Equal(new[] { own, standards }, Found(sql, parameters));

            // A second condition on a field whose numbers put side by side read as the first's (S2, 01, 1, 1) gets a join of its own.
            var second = Condition("S2", "01");
            parameters = new __Array();
            sql = "SELECT r.id FROM room r JOIN " + condition.GetFromJoinClause(parameters) + " JOIN " + second.GetFromJoinClause(parameters)
                + " WHERE " + condition.GetWhereCondition(parameters, ">=", 3) + " AND " + second.GetWhereCondition(parameters, "<", 5) + " ORDER BY r.id";
            Assert.Equal(new[] { own }, Found(sql, parameters));
        }
        finally
        {
            db.ExecuteNonQuery($"DELETE FROM room WHERE level IN ({level}, {other}); DELETE FROM room_function_structure WHERE id IN ({level}, {other}); DELETE FROM standard_room WHERE id = {template}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
