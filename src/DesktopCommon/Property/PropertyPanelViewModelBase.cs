using System;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Property
{
    /// <summary>
    /// A pane that shows the properties of the focused item type: while shown it follows the focus
    /// of its scope and asks the provider repository for a view model of the focused type
    /// (<see cref="LogicalSelection"/>); <see cref="UpdatePanelToMatchLogicalSelection"/> puts that
    /// view model into the pane (<see cref="Properties"/>) and closes the one it replaces.
    /// </summary>
    public abstract class PropertyPanelViewModelBase : BasePaneViewModel<PropertyPanelView>
    {
        private string statusMessage;

        protected PropertyPanelViewModelBase(Mediator scope, IPropertyPanelProviderRepository propertyPanelProviderRepository, IPerspectiveModule currentPerspective)
            : base(new PropertyPanelView(), scope, currentPerspective)
        {
            PropertyPanelProviderRepository = propertyPanelProviderRepository;
        }

        /// <summary>Shown instead of the properties (e.g. why there are none); null for none.</summary>
        public virtual string StatusMessage
        {
            get => statusMessage;
            set
            {
                statusMessage = value;
                Notify(nameof(StatusMessage));
            }
        }

        /// <summary>The view model the pane shows.</summary>
        public IDynamicPropertiesViewModel Properties { get; private set; }

        protected IPropertyPanelProviderRepository PropertyPanelProviderRepository { get; }

        /// <summary>The view model the pane should show; put in by <see cref="UpdatePanelToMatchLogicalSelection"/>.</summary>
        protected IDynamicPropertiesViewModel LogicalSelection { get; set; }

        /// <summary>The item type the pane shows the properties of (null: none).</summary>
        protected Type CurrentlyDisplayedType { get; set; }

        /// <summary>
        /// On becoming visible the pane catches up with the focus it missed while hidden; on hiding
        /// it suspends the updates of what it shows.
        /// </summary>
        public override void OnIsVisibleChanged()
        {
            if (IsPaneVisible)
            {
                Properties?.ResumeUpdate();
                OnFocusChanged(Scope.Focus.GetFocusedEntityType());
            }
            else
            {
                Properties?.SuspendUpdate();
            }
        }

        protected override void Focused()
        {
            Scope.Focus.Set(GetType(), CurrentlyDisplayedType);
        }

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            Scope.Focus.Changed += OnScopeFocusChanged;
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            Scope.Focus.Changed -= OnScopeFocusChanged;
        }

        protected override void OnShown()
        {
            base.OnShown();
            OnFocusChanged(Scope.Focus.GetFocusedEntityType());
        }

        /// <summary>
        /// A newly focused item type gets a view model from the first provider that can show it;
        /// a type no provider shows leaves the pane empty.
        /// </summary>
        protected virtual void OnFocusChanged(Type focusedEntityType)
        {
            if (!IsPaneVisible || focusedEntityType == CurrentlyDisplayedType)
            {
                return;
            }

            CurrentlyDisplayedType = focusedEntityType;
            LogicalSelection = focusedEntityType != null && CanCreatePropertyPanelFor() ? CreatePropertyViewModel() : null;
            UpdatePanelToMatchLogicalSelection();
        }

        protected virtual bool CanCreatePropertyPanelFor()
        {
            return PropertyPanelProviderRepository.ViewModelProviders.Any(provider => provider.CanProvideFor(CurrentlyDisplayedType));
        }

        protected virtual IDynamicPropertiesViewModel CreatePropertyViewModel()
        {
            return PropertyPanelProviderRepository.ViewModelProviders
                .First(provider => provider.CanProvideFor(CurrentlyDisplayedType))
                .CreateViewModelForType(CurrentlyDisplayedType, View);
        }

        protected void UpdatePanelToMatchLogicalSelection()
        {
            if (ReferenceEquals(Properties, LogicalSelection))
            {
                return;
            }

            Properties?.OnClose();
            Properties = LogicalSelection;
            Notify(nameof(Properties));
        }

        private void OnScopeFocusChanged(FocusChangedEventArgs args)
        {
            OnFocusChanged(args.EntityType);
        }
    }
}
