namespace Infrastructure.DynGUI
{
    using System.Collections.Generic;

    /// <summary>A line of a group: a label with its fields.</summary>
    public interface IElementDefinition
    {
        string Label { get; }

        string HelpText { get; }

        int OwnerAlignment { get; }

        IList<IFieldDefinition> Fields { get; }
    }
}
