/*
 * Lists the log entries of one room. Every constructor argument goes straight to the log-entry
 * base class, and this class contributes only the filter that links entries to the selected room.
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
	public class RoomLogViewModel : LogEntryViewModel<RoomLogEntry, Room>
	{
		public RoomLogViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, MainViews.IPerspectiveModule module, IItemPropertyMapper<RoomLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<RoomLogEntry> columnBuilder, PaneTitles.ITitleHandler titleHandler, IParametricItemViewModelFactory<RoomLogEntry, ParametricItemListItemViewModel<RoomLogEntry>> viewModelFactory) : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
		{
		}

		protected override DbFilter CreateLogEntryFilter(System.Collections.Generic.IEnumerable<Room> selection)
		{
			// Filters on the id of the first selected room only; the rest of the selection is
			// ignored, and an empty selection makes First throw.
			return DbFilter.For<RoomLogEntry>(f => f
                .Where(a => a.Room.Id).IsEqualTo(selection.First().Id));
		}
	}
}
