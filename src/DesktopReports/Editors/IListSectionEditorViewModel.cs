/*
 * Loads a table section into a list-section view model and produces an edited section when saved.
 * A factory creates these editors per entity type.
 */
using Reports.Contracts;
using System;

namespace Desktop.Reports.Editors
{
    public interface IListSectionEditorViewModel
    {
        ListSectionViewModel ListSectionVm { get; }

        void Load(TableSectionDto sectionDto);

        TableSectionDto Save();
    }

    public interface IListSectionEditorViewModelFactory
    {
        IListSectionEditorViewModel Create(Type entityType);
    }
}
