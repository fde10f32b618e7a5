using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A named change list that saves are grouped under in the change history.</summary>
    public class ChangeList : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
