using System;
using System.Collections.Generic;
using System.Reflection;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.PaneTitles
{
    /// <summary>
    /// Keeps a pane's title: its name, and (as configured) the selection of the named item types
    /// in the pane's scope, worded by the title rules; it follows the selection as it changes.
    /// </summary>
    public class TitleHandler : ITitleHandler
    {
        private readonly Mediator scope;
        private readonly ITitleGenerationRules titleGenerationRules;
        // The scope's events hold their handlers weakly: the handler keeps them.
        private readonly List<Delegate> selectionHandlers = new List<Delegate>();
        private ITitleBuilder builder = new PaneNameTitleBuilder(null);

        public TitleHandler(Mediator scope, ITitleGenerationRules titleGenerationRules)
        {
            this.scope = scope;
            this.titleGenerationRules = titleGenerationRules;
        }

        public Title Title => builder.Title;

        public void Configure(string paneName, SupportsMultiSelection supportsMultiSelection, TitleType titleType, IEnumerable<Type> entityTypes = null)
        {
            switch (titleType)
            {
                case TitleType.PaneNameSelection:
                    builder = new PaneNameSelectionTitleBuilder(paneName, supportsMultiSelection, titleGenerationRules);
                    break;
                case TitleType.PaneNameSelectionAndSearch:
                    builder = new PaneNameSelectionAndSearchTitleBuilder(paneName, supportsMultiSelection, titleGenerationRules);
                    break;
                default:
                    builder = new PaneNameTitleBuilder(paneName);
                    break;
            }

            if (entityTypes == null)
                return;
            var follow = typeof(TitleHandler).GetMethod(nameof(FollowSelection), BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var entityType in entityTypes)
                follow.MakeGenericMethod(entityType).Invoke(this, null);
        }

        private void FollowSelection<T>()
        {
            var titleBuilder = builder;
            Action<List<T>> onSelectionChanged = selection => titleBuilder.UpdateSelectionTitleBasedOn(selection);
            selectionHandlers.Add(onSelectionChanged);
            scope.For<T>().Selection.Changed.After += onSelectionChanged;
            titleBuilder.UpdateSelectionTitleBasedOn(scope.For<T>().Selection.Get());
        }
    }
}
