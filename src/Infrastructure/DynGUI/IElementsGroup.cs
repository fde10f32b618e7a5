namespace Infrastructure.DynGUI
{
    using System.Collections.Generic;

    /// <summary>A titled set of form elements.</summary>
    public interface IElementsGroup
    {
        string Label { get; }

        IEnumerable<IElementDefinition> GroupElements { get; }
    }
}
