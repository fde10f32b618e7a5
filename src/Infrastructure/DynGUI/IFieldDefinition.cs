namespace Infrastructure.DynGUI
{
    /// <summary>A field of a DynGui form: its type, label, size and edit style.</summary>
    public interface IFieldDefinition
    {
        string Id { get; }

        string Label { get; }

        int LabelShow { get; }

        FieldDataType Type { get; }

        int GuiNumber { get; }

        bool GuiLogic { get; }

        string GuiText { get; }

        object[] DataEnum { get; }

        bool ReadOnly { get; }

        int Width { get; }

        int Height { get; }

        int OwnerAlignment { get; }

        string StringFormat { get; }

        bool ValueIsLazyBound { get; }

        bool HeightIsPercentage { get; }

        string EnabledDisabledById { get; }
    }
}
