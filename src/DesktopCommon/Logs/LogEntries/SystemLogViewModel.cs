/*
 * Lists the log entries of one system, with Domain.System written out in full to keep it apart
 * from the System namespace. The base class does all list setup, and this class adds only the
 * selection filter.
 */
using Frontend.Infrastructure.Notification;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;

using Domain;

namespace Desktop.Common.Logs.LogEntries
{
    public class SystemLogViewModel : LogEntryViewModel<SystemLogEntry, Domain.System>
	{
		public SystemLogViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, MainViews.IPerspectiveModule module, IItemPropertyMapper<SystemLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<SystemLogEntry> columnBuilder, PaneTitles.ITitleHandler titleHandler, IParametricItemViewModelFactory<SystemLogEntry, ParametricItemListItemViewModel<SystemLogEntry>> viewModelFactory) : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
		{
		}

		protected override DbFilter CreateLogEntryFilter(System.Collections.Generic.IEnumerable<Domain.System> selection)
		{
			// Uses the first selected system's id alone; other selected systems are ignored, and
			// an empty selection makes First throw.
			return DbFilter.For<SystemLogEntry>(f => f
				.Where(a => a.System.Id).IsEqualTo(selection.First().Id));
		}
    }
}
