using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A currency prices can be given in (its code, e.g. "NOK", is what prices store).</summary>
    public class Currency : DbParametricItem
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
