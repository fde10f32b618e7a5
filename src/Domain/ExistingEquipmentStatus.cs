using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A status existing equipment may have, known by its name.</summary>
    public class ExistingEquipmentStatus : DbParametricItem
    {
        public string Name { get; set; }
    }
}
