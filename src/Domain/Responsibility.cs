using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Who is responsible for delivering an article.</summary>
    public class Responsibility : DbParametricItem
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string CodeAndName => Code + " - " + Name;
    }
}
