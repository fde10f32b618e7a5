/*
 * Picks which log pane to show for the type that currently has focus. Seven entity types map to
 * their own log view models, which are built on first request and then reused. Product falls back
 * to the older log list view model. Focus on a log entry type keeps the pane already shown, and
 * any other type gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Logs.LogEntries;
using Desktop.Common.Logs.LogEntryList;
using Desktop.Common.Panes;
using Domain;
using Domain.Services.Logs;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Logs
{
    /// <summary>
    /// Lazy evaluates the log view models because we dont know if product module is loaded, therefore we cant use
    /// dependency injection.
    /// </summary>
    public class LogWrapperViewModel : WrapperPaneViewModel
    {
        /// <summary>
        /// These types are shown in the older log list rather than in a per-type log pane.
        /// </summary>
        private static readonly Type[] OldLogPaneTypes =
        {
            typeof(Product)
        };

        /// <summary>
        /// Keys are matched exactly, so a subtype of a mapped entity type does not find its pane
        /// here.
        /// </summary>
        private readonly Dictionary<Type, Lazy<IPaneViewModel>> logPaneMap;
        private readonly Lazy<LogEntryListViewModel> oldLogViewModel;

        public LogWrapperViewModel(Mediator scope,
            Func<ArticleLogViewModel> articleLogViewMaker,
            Func<OccurrenceLogViewModel> occurrenceLogViewMaker,
            Func<RoomLogViewModel> roomLogViewMaker,
            Func<RoomTemplateLogViewModel> roomTemplateLogViewMaker,
            Func<ProjectLogViewModel> projectLogViewMaker,
            Func<RoomLevelLogViewModel> roomFunctionLogViewMaker,
            Func<SystemLogViewModel> systemLogViewMaker,
            Lazy<LogEntryListViewModel> oldLogViewModel) : base(scope)
        {
            this.oldLogViewModel = oldLogViewModel;
            // Reading Value here creates the older log view model during construction, not at
            // first use.
            _ = this.oldLogViewModel.Value;
            // Each factory runs at most once through its Lazy, so a pane keeps its state between
            // focus changes.
            logPaneMap = new Dictionary<Type, Lazy<IPaneViewModel>>
            {
                [typeof(Article)] = new Lazy<IPaneViewModel>(() => articleLogViewMaker.Invoke()),
                [typeof(Occurrence)] = new Lazy<IPaneViewModel>(() => occurrenceLogViewMaker.Invoke()),
                [typeof(Room)] = new Lazy<IPaneViewModel>(() => roomLogViewMaker.Invoke()),
                [typeof(RoomTemplate)] = new Lazy<IPaneViewModel>(() => roomTemplateLogViewMaker.Invoke()),
                [typeof(RoomLevel)] = new Lazy<IPaneViewModel>(() => roomFunctionLogViewMaker.Invoke()),
                [typeof(ProjectEntity)] = new Lazy<IPaneViewModel>(() => projectLogViewMaker.Invoke()),
                [typeof(Domain.System)] = new Lazy<IPaneViewModel>(() => systemLogViewMaker.Invoke())
            };
        }

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;

        public override IPaneViewModel GetPaneFor(Type focusedType)
        {
            if (logPaneMap.TryGetValue(focusedType, out var paneViewModel))
            {
                return paneViewModel.Value;
            }

            if (OldLogPaneTypes.Contains(focusedType))
            {
                return oldLogViewModel.Value;
            }

            // Focusing a row inside a log keeps the current pane instead of switching away from
            // it.
            if (typeof(LogEntryBase).IsAssignableFrom(focusedType))
            {
                return CurrentPane;
            }

            if (typeof(ILogEntry).IsAssignableFrom(focusedType))
            {
                return CurrentPane;
            }
            
            // Null means no log pane exists for the focused type.
            return null;
        }
    }
}
