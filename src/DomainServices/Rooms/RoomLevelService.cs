using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Rooms
{
    /// <summary>
    /// Room levels (room_function_structure) in the database. A copy takes the level, its child
    /// levels and the rooms placed on them (not the deleted ones) in one statement; the copied
    /// level gets the number given, the others keep theirs. A move hangs the level (with what it
    /// holds) under the target; both give the whole subtree the target's project.
    /// </summary>
    public class RoomLevelService : IRoomLevelService
    {
        private const string SubtreeIds =
            "WITH RECURSIVE tree AS (SELECT id FROM room_function_structure WHERE id = :source " +
            "UNION ALL SELECT child.id FROM room_function_structure child JOIN tree ON child.parent = tree.id) ";

        private readonly ISqlExecuter sqlExecuter;
        private readonly IDbItemBuilderFactory builderFactory;

        public RoomLevelService(ISqlExecuter sqlExecuter, IDbItemBuilderFactory builderFactory)
        {
            this.sqlExecuter = sqlExecuter;
            this.builderFactory = builderFactory;
        }

        public RoomLevel Get(int id) => builderFactory.Get<RoomLevel>().GetItem(id);

        public int CopyRoomLevelIntoRoomLevel(RoomLevel source, RoomLevel target, string number) =>
            Copy(source, target.Id, target.ProjectId, number);

        public int CopyRoomLevelIntoProject(RoomLevel source, ProjectEntity target, string number) =>
            Copy(source, null, target.Id, number);

        public bool MoveRoomLevelIntoRoomLevel(RoomLevel source, RoomLevel target, string number) =>
            Move(source, target.Id, target.ProjectId, number);

        public bool MoveRoomLevelIntoProject(RoomLevel source, ProjectEntity target, string number) =>
            Move(source, null, target.Id, number);

        public bool ExistsRoomLevelNumberInRoomLevel(string number, RoomLevel roomLevel) =>
            GetRoomChildLevelNumbers(roomLevel).Contains(number);

        public bool ExistsRoomLevelNumberAsRootInProject(string number, ProjectEntity project) =>
            GetProjectRootChildLevelNumbers(project).Contains(number);

        public IReadOnlyList<string> GetRoomChildLevelNumbers(RoomLevel roomLevel) =>
            Numbers("SELECT no FROM room_function_structure WHERE parent = :parent ORDER BY no",
                new ParamDictionary { { "parent", roomLevel.Id } });

        public IReadOnlyList<string> GetProjectRootChildLevelNumbers(ProjectEntity project) =>
            Numbers("SELECT no FROM room_function_structure WHERE parent IS NULL AND project_id = :project ORDER BY no",
                new ParamDictionary { { "project", project.Id } });

        private int Copy(RoomLevel source, int? parentId, string projectId, string number)
        {
            // The new ids are drawn first, so each copied level can name its copied parent.
            var id = sqlExecuter.ExecuteScalar(SubtreeIds +
                ", ids AS (SELECT id AS old_id, nextval(pg_get_serial_sequence('room_function_structure', 'id'))::integer AS new_id FROM tree), " +
                "levels AS (INSERT INTO room_function_structure (id, project_id, no, name, parent) " +
                "SELECT ids.new_id, :project, CASE WHEN level.id = :source THEN :number ELSE level.no END, level.name, " +
                "CASE WHEN level.id = :source THEN CAST(:parent AS integer) ELSE parent_ids.new_id END " +
                "FROM room_function_structure level JOIN ids ON ids.old_id = level.id LEFT JOIN ids parent_ids ON parent_ids.old_id = level.parent), " +
                "rooms AS (INSERT INTO room (level, room_func_no, name, description, rfp_type, rfp_standard_room, programmed_sqm, actual_sqm) " +
                "SELECT ids.new_id, room.room_func_no, room.name, room.description, room.rfp_type, room.rfp_standard_room, room.programmed_sqm, room.actual_sqm " +
                "FROM room JOIN ids ON ids.old_id = room.level WHERE NOT room.deleted) " +
                "SELECT new_id FROM ids WHERE old_id = :source",
                new ParamDictionary { { "source", source.Id }, { "parent", parentId }, { "project", projectId }, { "number", number } });
            return Convert.ToInt32(id);
        }

        private bool Move(RoomLevel source, int? parentId, string projectId, string number)
        {
            var moved = sqlExecuter.ExecuteScalar(SubtreeIds +
                ", moved AS (UPDATE room_function_structure SET project_id = :project, " +
                "parent = CASE WHEN id = :source THEN CAST(:parent AS integer) ELSE parent END, " +
                "no = CASE WHEN id = :source THEN :number ELSE no END " +
                "WHERE id IN (SELECT id FROM tree) RETURNING id) " +
                "SELECT count(*) FROM moved",
                new ParamDictionary { { "source", source.Id }, { "parent", parentId }, { "project", projectId }, { "number", number } });
            return Convert.ToInt32(moved) > 0;
        }

        private IReadOnlyList<string> Numbers(string sql, IParamDictionary parameters)
        {
            using (var result = sqlExecuter.ExecuteQuery(sql, parameters))
            {
                return result.Select(row => row["no"] as string).ToList();
            }
        }
    }
}
