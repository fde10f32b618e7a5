/*
 * Shows the change log of whichever single entity of type TEntity is selected. Loading is driven
 * by the entity selection: a selection change, the pane becoming visible, or an edit of that
 * entity type reloads the list. Subclasses provide only the filter that picks the log entries for
 * the selected entity. Entries are sorted newest first, and a fixed set of default columns is
 * defined.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Logs.LogEntries
{
    public abstract class LogEntryBaseViewModel<TLogEntry, TEntity> : ListViewModelBase<TLogEntry>
        where TLogEntry : LogEntryBase, new()
        where TEntity : DbParametricItem
    {
        private readonly IItemPropertyMapper<TLogEntry> itemPropertyMapper;
        private readonly IDbItemBuilderFactory itemMapperBuilderFactory;

        protected LogEntryBaseViewModel(Frontend.Infrastructure.Notification.Mediator scope,
            ParametricItemListConfiguration configuration,
            IProject project,
            IPerspectiveModule module,
            IItemPropertyMapper<TLogEntry> itemPropertyMapper,
            IDbItemBuilderFactory itemMapperBuilderFactory,
            IColumnBuilder<TLogEntry> columnBuilder,
            ITitleGenerationRules titleGenerationRules,
            IParametricItemViewModelFactory<TLogEntry, ParametricItemListItemViewModel<TLogEntry>> viewModelFactory) : base(scope, configuration, project, module,
            columnBuilder, titleGenerationRules,
            viewModelFactory)
        {
            this.itemPropertyMapper = itemPropertyMapper;
            this.itemMapperBuilderFactory = itemMapperBuilderFactory;
            // Starts with a filter named NoMatch; a real filter is loaded only once exactly one
            // entity is selected.
            NavigationFilter = DbFilter.NoMatch;
        }

        public override string PaneName => Languages.Language.GetLang("LANG_LOG");

        /// <summary>
        /// Selection changes are still handled while the pane is hidden, but this catches up with
        /// the current selection whenever the pane is shown.
        /// </summary>
        public override void OnIsVisibleChanged()
        {
            if (IsPaneVisible)
            {
                OnSelectedEntityChanged(Scope.For<TEntity>().Selection.Get());
            }
        }

        protected override IDbItemBuilder<TLogEntry> GetBuilder()
        {
            return itemMapperBuilderFactory.Get<TLogEntry>();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Entries are sorted newest first, with Id descending to order entries that share a
            // time, then Field ascending.
            SortDescription = new SortDescriptionCollection
            {
                new SortDescription(itemPropertyMapper.GetProperty(entry => entry.Time).StringId, ListSortDirection.Descending),
                new SortDescription(itemPropertyMapper.GetProperty(entry => entry.Id).StringId, ListSortDirection.Descending),
                new SortDescription(itemPropertyMapper.GetProperty(entry => entry.Field).StringId, ListSortDirection.Ascending)
            };
        }

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            Scope.For<TEntity>().Selection.Changed.After += OnSelectedEntityChanged;
            // Any edit of TEntity reloads the whole list. The lambda cannot be detached with -=,
            // so unsubscribing removes it by its owner instead.
            Scope.For<TEntity>().Edit.After += _ => ReloadAll();
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            Scope.For<TEntity>().Selection.Changed.After -= OnSelectedEntityChanged;
            // This must pair with the lambda added in OnSubscribeToEvents, or the handler would
            // outlive the view model.
            Scope.For<TEntity>().Edit.After.RemoveHandlerFor(this);
        }

        protected override void SetInitialDefaultColumns(IColumnBuilder<TLogEntry> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(entry => entry.Time, -1);
            columnBuilder.SetDefaultColumn("action_field");
            columnBuilder.SetDefaultColumn(entry => entry.OldValue);
            columnBuilder.SetDefaultColumn(entry => entry.NewValue);
            columnBuilder.SetDefaultColumn(entry => entry.User, user => user.FullName);
            columnBuilder.SetDefaultColumn(entry => entry.Note);
            columnBuilder.SetDefaultColumn(entry => entry.ChangeList, changeList => changeList.Name);
            columnBuilder.SetDefaultColumn(entry => entry.ChangeSource);
        }

        /// <summary>
        /// Subclasses receive a selection that always holds exactly one entity.
        /// </summary>
        protected abstract DbFilter CreateLogEntryFilter(IEnumerable<TEntity> selection);

        private void OnSelectedEntityChanged(IEnumerable<TEntity> newSelection)
        {
            var selection = newSelection.AsList();
            // An empty or multiple selection leaves the entries already loaded and the title
            // unchanged.
            if (!selection.HasSingle())
            {
                return;
            }

            var filter = CreateLogEntryFilter(selection);

            Load(filter);

            // The title is updated after the load, from the same single-entity selection.
            TitleController.UpdateSelectionTitleBasedOn(selection);
        }
    }
}
