using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A folder of the report tree.</summary>
    public class ReportLevel : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ParentId { get; set; }

        public bool BuiltIn { get; set; }
    }
}
