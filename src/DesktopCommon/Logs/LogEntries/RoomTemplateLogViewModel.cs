/*
 * Lists the log entries of one room template. Construction just forwards to the log-entry base
 * class, including the column builder under the name attributeDataProvider, and this class
 * supplies the filter for the selection.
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
	public class RoomTemplateLogViewModel : LogEntryViewModel<RoomTemplateLogEntry, RoomTemplate>
	{
		public RoomTemplateLogViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, MainViews.IPerspectiveModule module, IItemPropertyMapper<RoomTemplateLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<RoomTemplateLogEntry> attributeDataProvider, PaneTitles.ITitleHandler titleHandler, IParametricItemViewModelFactory<RoomTemplateLogEntry, ParametricItemListItemViewModel<RoomTemplateLogEntry>> viewModelFactory) : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, attributeDataProvider, titleHandler, viewModelFactory)
		{
		}

		protected override DbFilter CreateLogEntryFilter(System.Collections.Generic.IEnumerable<RoomTemplate> selection)
		{
			// Keeps entries whose room template id equals the first selected template's id;
			// further selected templates are ignored, and an empty selection makes First throw.
			return DbFilter.For<RoomTemplateLogEntry>(f => f
				.Where(a => a.RoomTemplate.Id).IsEqualTo(selection.First().Id));
		}
	}
}
