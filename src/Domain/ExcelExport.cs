using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A stored Excel export definition, listed by its name.</summary>
    public class ExcelExport : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
