using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A firm: supplier or manufacturer of products.</summary>
    public class Firm : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string OrganisationNumber { get; set; }
    }
}
