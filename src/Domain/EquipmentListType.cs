using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A kind of equipment list rooms and room templates hold (e.g. furniture, medical equipment).</summary>
    public class EquipmentListType : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>The responsibilities whose articles the list holds; empty when it holds any.</summary>
        public string[] Responsibilities { get; set; }
    }
}
