/*
 * Shows the change-log entries of an occurrence. It supplies the base log list class with a filter
 * built from the single selected occurrence.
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
    public class OccurrenceLogViewModel : LogEntryViewModel<OccurrenceLogEntry, Occurrence>
    {
        public OccurrenceLogViewModel(Mediator scope, ParametricItemListConfiguration configuration,
            IProject project, IPerspectiveModule module, IItemPropertyMapper<OccurrenceLogEntry> itemPropertyMapper,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<OccurrenceLogEntry> columnBuilder,
            ITitleHandler titleHandler, IParametricItemViewModelFactory<OccurrenceLogEntry, ParametricItemListItemViewModel<OccurrenceLogEntry>> viewModelFactory) 
            : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }
        
        protected override DbFilter CreateLogEntryFilter(IEnumerable<Occurrence> selection)
        {
            // Called only when exactly one occurrence is selected, so First() is that occurrence.
            // Entries are matched on the id of the occurrence they reference.
            return DbFilter.For<OccurrenceLogEntry>(f => f.Where(a => a.Occurrence.Id).IsEqualTo(selection.First().Id));
        }
    }
}
