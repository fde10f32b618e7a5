/*
 * Edits a table section of a report as a list of column view models. Load turns the section's
 * column DTOs into view models and keeps only columns whose property resolves through the
 * attribute service. Save writes the current list back as the section's column array. The
 * add/remove command lets the service change a copy of the list and replaces the whole collection
 * when it reports a change. The label comes from the table header or else from the entity type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Domain;

using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Resources;

using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;

using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    public class TableSectionViewModel : ContentViewModel
    {
        private readonly TableSectionDto tableSection;
        private readonly Type entityType;
        private readonly IContentSectionAttributeService attributeService;
        private ListColumnViewModel selectedColumnVm;

        public TableSectionViewModel(TableSectionDto tableSection, Type entityType,
            IContentSectionAttributeService attributeService)
        {
            this.tableSection = tableSection;
            this.entityType = entityType;
            this.attributeService = attributeService;

            Label = GenerateLabel();
            EditorTitle = Languages.Language.GetLang("LANG_EDIT_TABLE"); // Edit: Table
            Editable = true;

            ColumnVms = new ObservableCollection<ListColumnViewModel>();
            AddRemoveColumnCommand = new DelegateCommand(AddRemoveColumn);

            // Load runs last, after the collection and command exist, because it fills ColumnVms
            // and sets the selection.
            Load();
        }

        public ObservableCollection<ListColumnViewModel> ColumnVms { get; }

        public ListColumnViewModel SelectedColumnVm
        {
            get { return selectedColumnVm; }
            set
            {
                selectedColumnVm = value;
                Notify(nameof(SelectedColumnVm));
            }
        }

        public DelegateCommand AddRemoveColumnCommand { get; }

        /// <summary>
        /// The array is rebuilt from ColumnVms in display order, so columns skipped during Load are
        /// absent from the saved section.
        /// </summary>
        public sealed override void Save()
        {
            var columns = ColumnVms.Select(x => x.Save()).ToList();
            tableSection.Columns = columns.ToArray();
        }

        protected sealed override void Load()
        {
            // An empty column array leaves ColumnVms empty and SelectedColumnVm unset.
            if (!tableSection.Columns.Any()) { return; }

            var columns = new List<ListColumnViewModel>();
            foreach (var column in tableSection.Columns)
            {
                var propertyId = column.Value.PropertyId.Value;
                var attribute = attributeService.FindAttribute(propertyId);
                // A column whose property has no attribute, or whose attribute has no descriptor,
                // is dropped; the descriptor is only checked, not passed on.
                if (attribute == null) { continue; }

                var descriptor = attributeService.FindAttributeDescriptor(attribute.StringId);
                if (descriptor == null) { continue; }

                var columnVm = new ListColumnViewModel(column, attribute);
                columns.Add(columnVm);
            }

            AddColumnVms(columns);
        }

        /// <summary>
        /// The service receives a copy of the current columns; ColumnVms is rebuilt only when it
        /// returns true, so a false result leaves the list and selection untouched.
        /// </summary>
        private void AddRemoveColumn()
        {
            var columns = ColumnVms.ToList();
            if (attributeService.AddRemoveColumns(columns)) { AddColumnVms(columns); }
        }

        private string GenerateLabel()
        {
            // A non-null table header wins; otherwise the entity type picks a fixed label, and any
            // type not listed yields an empty label.
            if (tableSection.TableHeader != null) { return tableSection.TableHeader.TranslateOrGetValue(); }

            if (entityType == typeof(Article)) { return Languages.Language.GetLang("LANG_ARTICLES"); } // Label: Articles
            if (entityType == typeof(Occurrence)) { return Languages.Language.GetLang("LANG_OCCURRENCES"); } // Label: Occurrences
            if (entityType == typeof(Room)) { return Languages.Language.GetLang("LANG_ROOMS"); } // Label: Rooms
            if (entityType == typeof(RoomTemplate)) { return Languages.Language.GetLang("LANG_STANDARD_ROOMS"); } // Label: Standard rooms

            if (entityType == typeof(ArticleFile)) { return Languages.Language.GetLang("LANG_ARTICLE_DOCUMENTS"); } // Label: Article documents
            if (entityType == typeof(OccurrenceFile)) { return Languages.Language.GetLang("LANG_OCCURRENCE_DOCUMENTS"); } // Label: Occurrence documents
            if (entityType == typeof(RoomFile)) { return Languages.Language.GetLang("LANG_ROOM_DOCUMENTS"); } // Label: Room documents
            if (entityType == typeof(RoomTemplateFile)) { return Languages.Language.GetLang("LANG_ROOM_TEMPLATE_DOCUMENTS"); } // Label: Room template documents

            return string.Empty;
        }

        /// <summary>
        /// Clearing first makes this a replacement, not an append; with null or empty input the
        /// list stays empty and the selection keeps its earlier value.
        /// </summary>
        private void AddColumnVms(IList<ListColumnViewModel> columnVms)
        {
            ColumnVms.Clear();
            if (columnVms.IsNullOrEmpty()) { return; }

            foreach (var columnVm in columnVms)
            {
                ColumnVms.Add(columnVm);
            }

            SelectedColumnVm = columnVms.FirstOrDefault();
        }
    }
}
