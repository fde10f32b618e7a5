namespace Infrastructure.DynGUI
{
    using System.Collections.Generic;

    /// <summary>A DynGui form definition: its flags (tabs).</summary>
    public interface IDynGui
    {
        IList<IFlagDefinition> Flags { get; }
    }
}
