namespace Domain
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Infrastructure.Data;
    using Infrastructure.ORM;

    public static class RoomFilters
    {
        /// <summary>The rooms on the levels of the project and its rooms without a level.</summary>
        public static DbFilter FilterByProject(string projectId)
            => new DbFilter("(level IN (SELECT id FROM room_function_structure WHERE project_id = :project_id) OR room_project_id = :project_id)", new ParamDictionary { { "project_id", projectId } });

        /// <summary>The rooms holding an occurrence of one of the articles.</summary>
        public static DbFilter FilterByArticleOccursIn(IEnumerable<Article> articles)
            => DbFilter.For<Room>(f => f.Where(r => r.Id).In("SELECT room_id FROM occurrence WHERE article_id = ANY(:article_ids)",
                new KeyValuePair<string, object>("article_ids", articles.Select(a => a.Id).ToArray())));

        /// <summary>
        /// The project's rooms that are in a room group (zone) of the type.
        /// </summary>
        public static DbFilter FilterByRoomGroupType(string projectId, int roomGroupTypeId)
        {
            var sql = "id IN (SELECT m.room FROM zone_room_map m JOIN room r ON r.id = m.room JOIN room_function_structure rfs ON rfs.id = r.level" +
                      " WHERE m.zone_type = :room_group_type_id AND rfs.project_id = :project_id)";
            var parameters = new ParamDictionary { { "room_group_type_id", roomGroupTypeId }, { "project_id", projectId } };
            return new DbFilter(sql, parameters);
        }
    }
}
