using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A rule a properties provider attaches to one row: while it holds, the row's read-only state
    /// comes from the rule instead of the row's definition.
    /// </summary>
    public interface IPropertyAction
    {
        IDisplayableAttributeDefinition TargetDefinition { get; }

        bool PropertyShouldNowBeReadOnly { get; }
    }
}
