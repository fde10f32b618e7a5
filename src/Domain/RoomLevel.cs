using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A level of the project's room function structure.</summary>
    public class RoomLevel : DbParametricItem, ISupportImage, ISupportFile<RoomLevelFile>
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public int? ParentId { get; set; }

        public string ProjectId { get; set; }

        /// <summary>The rooms placed on this level (a level holds either rooms or child levels).</summary>
        public IList<Room> Rooms { get; set; } = new List<Room>();

        /// <summary>The level's name followed by its number (the label of its tree node).</summary>
        public string NameAndNumber => string.IsNullOrEmpty(Number) ? Name : Name + " " + Number;
    }
}
