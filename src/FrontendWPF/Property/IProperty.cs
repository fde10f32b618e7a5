using Infrastructure.Property.Model;

namespace Frontend.WPF.Property
{
    /// <summary>
    /// One shown row of a property pane: the value being edited for its definition.
    /// </summary>
    public interface IProperty
    {
        IDisplayablePropertyDefinition Definition { get; }

        object Value { get; set; }

        /// <summary>Reads the row's read-only state again (after its rules changed it).</summary>
        void RefreshReadOnly();
    }
}
