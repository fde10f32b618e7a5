using Frontend.Controls.WPF.Property;

namespace Desktop.Common.Property
{
    /// <summary>
    /// What a property dialog shows: its title, the provider it loads and saves through, and the
    /// groups of rows.
    /// </summary>
    public interface IPropertyDialogDataProvider
    {
        string Title { get; }

        IDisplayablePropertiesProvider Provider { get; }

        IDisplayablePropertiesGroupCollection PropertiesGroupCollection { get; }
    }
}
