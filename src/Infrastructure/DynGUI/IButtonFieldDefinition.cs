namespace Infrastructure.DynGUI
{
    using System.Windows.Input;

    /// <summary>A field drawn as a button.</summary>
    public interface IButtonFieldDefinition : IFieldDefinition
    {
        ICommand Command { get; }

        ButtonType ButtonType { get; }

        string ButtonLabel { get; }
    }
}
