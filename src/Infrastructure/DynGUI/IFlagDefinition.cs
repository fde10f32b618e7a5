namespace Infrastructure.DynGUI
{
    using System.Collections.Generic;

    /// <summary>A flag (tab) of a DynGui form.</summary>
    public interface IFlagDefinition
    {
        string FlagNo { get; }

        string Name { get; }

        string Label { get; }

        IList<IGroupDefinition> Groups { get; }
    }
}
