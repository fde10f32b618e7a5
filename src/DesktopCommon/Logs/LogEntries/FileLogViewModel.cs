/*
 * Shows the change-log entries of a file. It supplies a filter keyed on the selected file and adds
 * a file revision column to the shared default columns. Selection handling and reloading come from
 * the log list base class.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Logs.LogEntries
{
    public class FileLogViewModel : LogEntryViewModel<FileLogEntry, FileMeta>
    {
        public FileLogViewModel(Mediator scope, ParametricItemListConfiguration configuration,
            IProject project, IPerspectiveModule module, IItemPropertyMapper<FileLogEntry> itemPropertyMapper,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<FileLogEntry> columnBuilder,
            ITitleHandler titleHandler, IParametricItemViewModelFactory<FileLogEntry, ParametricItemListItemViewModel<FileLogEntry>> viewModelFactory) 
            : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }

        /// <summary>
        /// Called by the base class only when one file is selected, so First() is that file.
        /// Entries are kept when the file they reference has the same id.
        /// </summary>
        protected override DbFilter CreateLogEntryFilter(IEnumerable<FileMeta> selection)
        {
            return DbFilter.For<FileLogEntry>(f => f.Where(a => a.File.Id).IsEqualTo(selection.First().Id));
        }

        /// <summary>
        /// Registers the FileRevision column before calling the base method, so it is set ahead of
        /// the shared defaults such as time, field, old and new value.
        /// </summary>
        protected override void SetInitialDefaultColumns(IColumnBuilder<FileLogEntry> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(x => x.FileRevision);
            base.SetInitialDefaultColumns(columnBuilder);
        }
    }
}
