using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A budget group articles are costed under (table budget_group, keyed by its number).</summary>
    public class BudgetGroup : DbParametricItem
    {
        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>Number and name as the legacy lists show them, e.g. "21 - Walls".</summary>
        public string CodeAndName => Code + " - " + Name;
    }
}
