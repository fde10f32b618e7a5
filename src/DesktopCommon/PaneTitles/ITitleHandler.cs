using System;
using System.Collections.Generic;

namespace Desktop.Common.PaneTitles
{
    /// <summary>Keeps a pane's <see cref="Title"/> up to date with the selection (and search) of its scope.</summary>
    public interface ITitleHandler
    {
        Title Title { get; }

        /// <param name="entityTypes">The item types whose selection the title names; null for none.</param>
        void Configure(string paneName, SupportsMultiSelection supportsMultiSelection, TitleType titleType, IEnumerable<Type> entityTypes = null);
    }

    public enum SupportsMultiSelection
    {
        Yes,
        No,
        Single
    }

    public enum TitleType
    {
        PaneNameSelection,
        PaneNameSelectionAndSearch,
        ModelName
    }
}
