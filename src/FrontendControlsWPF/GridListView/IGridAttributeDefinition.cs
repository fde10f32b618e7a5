namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// A column a grid list can show: its group and help text, its default and current position,
    /// whether it may be included and whether it is.
    /// </summary>
    public interface IGridAttributeDefinition
    {
        string Name { get; }

        string GroupName { get; set; }

        string HelpText { get; set; }

        int CurrentPosition { get; set; }

        int DefaultPosition { get; set; }

        ListViewColumnIncludeOption IncludeOption { get; set; }

        bool IsIncluded { get; set; }
    }
}
