using Infrastructure.ORM;

namespace Domain.DynGui
{
    /// <summary>A flag (tab) row of a DynGui definition (a *_flag table).</summary>
    public class DynGuiFlag : DbParametricItem
    {
        public string FlagNo { get; set; }

        public string Name { get; set; }

        public string Template { get; set; }

        public int Position { get; set; }

        /// <summary>Where the flag is shown, for definitions whose flags have a placement.</summary>
        public string Placement { get; set; }
    }
}
