/*
 * Generic base for lists that show the log entries of one entity type. When activated, it
 * subscribes through the mediator to selection changes and edits of TEntity. It then loads entries
 * for the entity already selected, using the filter each subclass builds in CreateLogEntryFilter.
 * Deactivation removes both subscriptions. Sorting, title setup and the default column set are
 * fixed here so every entity log behaves the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;
using Languages;

namespace Desktop.Common.Logs.LogEntries
{
    public abstract class LogEntryViewModel<TLogEntry, TEntity> : ListViewModel<TLogEntry> 
        where TLogEntry : LogEntryBase, new()
        where TEntity : DbParametricItem
    {
        /// <summary>
        /// Receives a selection that holds exactly one entity. It must return a filter over
        /// TLogEntry that matches that entity's entries.
        /// </summary>
        protected abstract DbFilter CreateLogEntryFilter(IEnumerable<TEntity> selection);
        
        protected LogEntryViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IItemPropertyMapper<TLogEntry> itemPropertyMapper, IDbItemBuilderFactory itemMapperBuilderFactory,
            IColumnBuilder<TLogEntry> columnBuilder, ITitleHandler titleHandler, 
            IParametricItemViewModelFactory<TLogEntry, ParametricItemListItemViewModel<TLogEntry>> viewModelFactory) : base(scope,
            configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
            // Starts with the NoMatch filter; entries arrive through ReloadAsync once a single
            // entity is selected.
            NavigationFilter = DbFilter.NoMatch;
            // Newest entries come first. Entries with the same Time are ordered by Id, highest
            // first, and then by Field in ascending order. For example, two changes saved in one
            // moment with ids 7 and 8 show 8 above 7.
            SortDescription = new SortDescriptionCollection
            {
                new SortDescription(itemPropertyMapper.GetProperty(x => x.Time).StringId, ListSortDirection.Descending),
                new SortDescription(itemPropertyMapper.GetProperty(x => x.Id).StringId, ListSortDirection.Descending),
                new SortDescription(itemPropertyMapper.GetProperty(x => x.Field).StringId, ListSortDirection.Ascending),
            };
        }

        public override string PaneName => Language.GetLang("LANG_LOG");

        protected override IDbItemBuilder<TLogEntry> GetBuilder()
        {
            return ItemMapperBuilderFactory.Get<TLogEntry>();
        }
        
        protected override void ConfigureTitle(ITitleHandler titleHandler)
        {
            // The title follows the current selection of TEntity and is set up without
            // multi-selection support.
            titleHandler.Configure(PaneName, SupportsMultiSelection.No, TitleType.PaneNameSelection, new[] { typeof(TEntity) });
        }

        protected override async Task OnActivatingAsync(CancellationToken cancellationToken)
        {
            await base.OnActivatingAsync(cancellationToken);

            // Subscriptions are made before the current selection is read, so a selection made
            // just after activation is still picked up.
            Scope.For<TEntity>().Selection.Changed.After += OnSelectedEntityChangedAsync;
            // Any edit of the entity type forces a full reload, so entries written by the edit
            // appear.
            Scope.For<TEntity>().Edit.After += (_, ct) => ForceReloadAsync(ct);
            
            // Loads entries for whatever was already selected before the pane became active.
            await OnSelectedEntityChangedAsync(Scope.For<TEntity>().Selection.Get(), cancellationToken);
        }

        protected override async Task OnDeactivatingAsync(CancellationToken cancellationToken)
        {
            await base.OnDeactivatingAsync(cancellationToken);

            Scope.For<TEntity>().Selection.Changed.After -= OnSelectedEntityChangedAsync;
            // The edit handler is an anonymous lambda with no reference kept, so it cannot be
            // removed with -=. It is removed here by its owner instead.
            Scope.For<TEntity>().Edit.After.RemoveHandlerFor(this);
        }

        protected override void SetInitialDefaultColumns(IColumnBuilder<TLogEntry> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(x => x.Time, -1);
            columnBuilder.SetDefaultColumn("action_field");
            columnBuilder.SetDefaultColumn(x => x.OldValue);
            columnBuilder.SetDefaultColumn(x => x.NewValue);
            // The user column shows the user's FullName, and the change list column shows the Name
            // of the change list.
            columnBuilder.SetDefaultColumn<GaltenixUser, string>(x => x.User, y => y.FullName);
            columnBuilder.SetDefaultColumn(x => x.Note);
            columnBuilder.SetDefaultColumn<Domain.ChangeList, string>(x => x.ChangeList, y => y.Name);
            columnBuilder.SetDefaultColumn(x => x.ChangeSource);
        }

        private async Task OnSelectedEntityChangedAsync(IEnumerable<TEntity> newSelection, 
            CancellationToken cancellationToken)
        {
            var selection = newSelection.AsList();
            // An empty or multiple selection returns without reloading, so the entries of the
            // previous single selection stay on screen.
            if (!selection.HasSingle())
            {
                return;
            }
            
            await ReloadAsync(CreateLogEntryFilter(selection), cancellationToken);
        }
    }
}
