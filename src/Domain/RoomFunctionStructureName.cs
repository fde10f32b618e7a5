using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// The name of one depth of the room function structure (room levels), e.g. depth 1
    /// "Building".
    /// </summary>
    public class RoomFunctionStructureName : DbParametricItem
    {
        /// <summary>The depth the name is given to, from 1 at the top.</summary>
        public int Position { get; set; }

        public string Name { get; set; }
    }
}
