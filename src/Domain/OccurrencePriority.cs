using Infrastructure.ORM;

namespace Domain
{
    /// <summary>The priority of an occurrence.</summary>
    public class OccurrencePriority : DbParametricItem
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
