using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A technical system that occurrences are components of.</summary>
    public class System : DbParametricItem, ISupportFile<SystemFile>
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public string ProjectId { get; set; }
    }
}
