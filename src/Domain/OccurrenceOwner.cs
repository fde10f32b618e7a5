using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Who owns (provides) an occurrence.</summary>
    public class OccurrenceOwner : DbParametricItem
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
