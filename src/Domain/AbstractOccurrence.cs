using Infrastructure.ORM;

namespace Domain
{
    /// <summary>What every occurrence of an article has: the article it is of.</summary>
    public abstract class AbstractOccurrence : DbParametricItem
    {
        public abstract Article Article { get; set; }
    }
}
