using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.View;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The property pane content for items of one type: it follows the selection its selection
    /// provider hands on (<see cref="Update"/>), shows a property control (<see cref="PropertyVM"/>)
    /// for it and, while suspended, only remembers the latest selection to show on resume.
    /// </summary>
    public abstract class PropertyTypeViewModel<T> : PropertyChangedImpl, IDynamicPropertiesViewModel
        where T : class
    {
        private readonly IPropertyPaneSelectionProvider<T> selectionProvider;
        private bool isSuspended;
        private IList<T> pendingSelection;
        private PropertyControlView view;

        protected PropertyTypeViewModel(Mediator scope, IPerspectiveModule currentModule, IPropertyPaneSelectionProvider<T> selectionProvider)
        {
            Scope = scope;
            CurrentModule = currentModule;
            this.selectionProvider = selectionProvider;
            this.selectionProvider.SelectionChanged += OnSelectionChanged;
        }

        public event Action OnSelectionHandled;

        public Mediator Scope { get; }

        public PropertyControlViewModel PropertyVM { get; protected set; }

        /// <summary>The drawn property control of <see cref="PropertyVM"/> (null without one).</summary>
        public IView View
        {
            get
            {
                if (PropertyVM == null)
                    return null;
                if (view == null || !ReferenceEquals(view.ViewModel, PropertyVM))
                    view = new PropertyControlView(PropertyVM);
                return view;
            }
        }

        protected IPerspectiveModule CurrentModule { get; }

        public void SuspendUpdate()
        {
            isSuspended = true;
        }

        public void ResumeUpdate()
        {
            isSuspended = false;
            if (pendingSelection == null)
                return;
            var selection = pendingSelection;
            pendingSelection = null;
            Update(selection);
        }

        public virtual void OnClose()
        {
            selectionProvider.SelectionChanged -= OnSelectionChanged;
            Scope.RemoveAllHandlersFor(this);
        }

        public virtual bool IsClosing()
        {
            return true;
        }

        /// <summary>
        /// Shows the selection (called on each selection change while not suspended); unless
        /// overridden, through <see cref="UpdateAsync"/>.
        /// </summary>
        protected virtual void Update(IList<T> originalSelection)
        {
            _ = UpdateAsync(originalSelection.ToList());
        }

        /// <summary>Shows the selection, for panes that load it asynchronously.</summary>
        protected virtual Task UpdateAsync(IReadOnlyCollection<T> currentSelection, CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }

        protected void RaiseSelectionHandled()
        {
            OnSelectionHandled?.Invoke();
        }

        private void OnSelectionChanged(IList<T> selection)
        {
            if (isSuspended)
            {
                pendingSelection = selection.ToList();
                return;
            }
            Update(selection);
        }
    }
}
