using Infrastructure.ORM;

namespace Domain.DynGui
{
    /// <summary>A group row of a DynGui definition (a *_group table).</summary>
    public class DynGuiGroup : DbParametricItem
    {
        public string FlagNo { get; set; }

        public string GroupNo { get; set; }

        public string Label { get; set; }

        public string HelpText { get; set; }

        public int RowPosition { get; set; }

        public int ColumnPosition { get; set; }

        public bool IsFramed { get; set; }

        public string Template { get; set; }
    }
}
