/*
 * Lists the log entries of one room level. The constructor only forwards its services to the
 * log-entry base class, and the override supplies the filter that matches entries to the
 * selection.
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
	public class RoomLevelLogViewModel : LogEntryViewModel<RoomLevelLogEntry, RoomLevel>
	{
		public RoomLevelLogViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, MainViews.IPerspectiveModule module, IItemPropertyMapper<RoomLevelLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<RoomLevelLogEntry> columnBuilder, PaneTitles.ITitleHandler titleHandler, IParametricItemViewModelFactory<RoomLevelLogEntry, ParametricItemListItemViewModel<RoomLevelLogEntry>> viewModelFactory) : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
		{
		}

		protected override DbFilter CreateLogEntryFilter(System.Collections.Generic.IEnumerable<RoomLevel> selection)
		{
			// Matches entries whose room level id equals that of the first selected room level;
			// others in the selection are ignored, and an empty selection makes First throw.
			return DbFilter.For<RoomLevelLogEntry>(f => f
				.Where(a => a.RoomLevel.Id).IsEqualTo(selection.First().Id));
		}
	}
}
