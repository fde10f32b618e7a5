namespace Infrastructure.DynGUI
{
    /// <summary>A group of a flag, placed by column and row.</summary>
    public interface IGroupDefinition : IElementsGroup
    {
        int ColumnPosition { get; }

        int RowPosition { get; }

        bool IsFramed { get; }

        string HelpText { get; }
    }
}
