using System.Collections.Generic;

namespace Domain.Services.Rooms
{
    /// <summary>
    /// Copies and moves room levels (with their child levels and rooms) under another level or to
    /// the root of a project, and tells which level numbers a target already holds.
    /// </summary>
    public interface IRoomLevelService
    {
        RoomLevel Get(int id);

        /// <returns>The id of the copy.</returns>
        int CopyRoomLevelIntoRoomLevel(RoomLevel source, RoomLevel target, string number);

        /// <returns>The id of the copy.</returns>
        int CopyRoomLevelIntoProject(RoomLevel source, ProjectEntity target, string number);

        bool MoveRoomLevelIntoRoomLevel(RoomLevel source, RoomLevel target, string number);

        bool MoveRoomLevelIntoProject(RoomLevel source, ProjectEntity target, string number);

        bool ExistsRoomLevelNumberInRoomLevel(string number, RoomLevel roomLevel);

        bool ExistsRoomLevelNumberAsRootInProject(string number, ProjectEntity project);

        IReadOnlyList<string> GetRoomChildLevelNumbers(RoomLevel roomLevel);

        IReadOnlyList<string> GetProjectRootChildLevelNumbers(ProjectEntity project);
    }
}
