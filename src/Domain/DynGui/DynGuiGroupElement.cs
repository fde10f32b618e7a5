using Infrastructure.ORM;

namespace Domain.DynGui
{
    /// <summary>A group element row of a DynGui definition (a *_group_element table).</summary>
    public class DynGuiGroupElement : DbParametricItem
    {
        public string FlagNo { get; set; }

        public string GroupNo { get; set; }

        public string GroupElementNo { get; set; }

        public string Label { get; set; }

        public string HelpText { get; set; }

        public string Template { get; set; }

        public int Position { get; set; }

        public int OwnerAlignment { get; set; }
    }
}
