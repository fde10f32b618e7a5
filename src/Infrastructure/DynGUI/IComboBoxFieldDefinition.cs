namespace Infrastructure.DynGUI
{
    using Infrastructure.Property.Model;

    /// <summary>A field drawn as a combo box over a list of values.</summary>
    public interface IComboBoxFieldDefinition : IFieldDefinition
    {
        /// <summary>The path in a list entry its shown text is read from.</summary>
        string DisplayMemberPath { get; }

        ValueUpdateBehavior ValueUpdateBehavior { get; }
    }
}
