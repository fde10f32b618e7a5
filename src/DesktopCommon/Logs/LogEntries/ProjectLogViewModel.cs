/*
 * Lists the log entries of one project using the shared log-entry view model. All list setup
 * passes unchanged to the base class, and this class adds only the filter that ties entries to the
 * selection.
 */
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;

using Frontend.Infrastructure.Notification;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;

using Domain;

namespace Desktop.Common.Logs.LogEntries
{
	public class ProjectLogViewModel : LogEntryViewModel<ProjectLogEntry, ProjectEntity>
	{	
		public ProjectLogViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, MainViews.IPerspectiveModule module, IItemPropertyMapper<ProjectLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<ProjectLogEntry> columnBuilder, PaneTitles.ITitleHandler titleHandler, IParametricItemViewModelFactory<ProjectLogEntry, ParametricItemListItemViewModel<ProjectLogEntry>> viewModelFactory) : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
		{
		}

		protected override DbFilter CreateLogEntryFilter(System.Collections.Generic.IEnumerable<ProjectEntity> selection)
		{
			// Keeps entries whose project id equals the first selected project's id; further
			// selected items are ignored, and an empty selection makes First throw.
			return DbFilter.For<ProjectLogEntry>(p => p
				.Where(a => a.ProjectEntity.Id).IsEqualTo(selection.First().Id));
		}
    }
}
