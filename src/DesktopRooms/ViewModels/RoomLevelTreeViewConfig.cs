using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Navigation;
using Domain;
using Infrastructure.ORM;

namespace Desktop.Rooms.ViewModels
{
    /// <summary>
    /// The room-level navigation tree: the project's root levels; under a level its child levels,
    /// then its rooms that are not deleted. The search finds levels by number or name and rooms by
    /// function number or name, within the project.
    /// </summary>
    public static class RoomLevelTreeViewConfig
    {
        private const string ProjectRooms = "deleted = false AND level IN (SELECT id FROM room_function_structure WHERE project_id = :project)";

        public static DbParametricItemTreeViewConfig Create(IDbItemBuilderFactory builderFactory, IProject project)
        {
            IEnumerable<DbParametricItem> Levels(string condition, Dictionary<string, object> parameters) =>
                builderFactory.Get<RoomLevel>().Filter(new DbFilter(condition, parameters)).SortBy(level => level.Number).Get();

            IEnumerable<DbParametricItem> Rooms(string condition, Dictionary<string, object> parameters) =>
                builderFactory.Get<Room>().Filter(new DbFilter(condition, parameters)).SortBy(room => room.RoomFunctionNumber).Get();

            DbParametricItem Level(int id) =>
                Levels("id = :id", new Dictionary<string, object> { { "id", id } }).FirstOrDefault();

            return new DbParametricItemTreeViewConfig(
                () => Levels("project_id = :project AND parent IS NULL", new Dictionary<string, object> { { "project", project.Id } }),
                item => item is RoomLevel,
                item => Levels("parent = :id", new Dictionary<string, object> { { "id", ((RoomLevel) item).Id } })
                    .Concat(Rooms("deleted = false AND level = :id", new Dictionary<string, object> { { "id", ((RoomLevel) item).Id } })),
                item => item is Room room ? (room.LevelId is int level ? Level(level) : null) : ((RoomLevel) item).ParentId is int parent ? Level(parent) : null,
                searchString =>
                {
                    var parameters = new Dictionary<string, object> { { "project", project.Id }, { "term", "%" + searchString + "%" } };
                    return Levels("project_id = :project AND (no ILIKE :term OR name ILIKE :term)", parameters)
                        .Concat(Rooms(ProjectRooms + " AND (room_func_no ILIKE :term OR name ILIKE :term)", parameters));
                },
                item => item is Room room ? room.FunctionNumberAndName : ((RoomLevel) item).NameAndNumber);
        }
    }
}
