using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A stored setting of the lists, by name.</summary>
    public class ListSetting : DbParametricItem
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
