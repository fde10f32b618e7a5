/*
 * Shows the IFC properties of the selected external item in a pane. It reacts to mediator
 * selection and edit events only while the current external data source is connected and supports
 * element properties. OnConnectionChanged makes that decision at construction and on each registry
 * connection change: it detaches the mediator handlers and reattaches them only when the feature
 * is supported, and otherwise sets a connect prompt as the status message. Room level and
 * occurrence selections are mapped to their linked external elements, which then become the
 * external item selection. Display requests end in ShowOrCleanIfcProperties or OnFocusChanged,
 * which do nothing while the pane is hidden and otherwise clear the pane or replace
 * LogicalSelection with a fresh view model.
 */
using Desktop.Common.MainViews;
using Desktop.Common.Property.Providers;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ExternalDataSources;
using Frontend.Integration.ConnectionStatus;
using Integration.Concepts.Model;
using Languages;
using System;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Desktop.Common.Property {
	public class ExternalItemPropertyPanelViewModel : PropertyPanelViewModelBase {
		private readonly Mediator scope;
		private readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;
		private readonly IAsyncHelper asyncHelper;
		private readonly IIfcExternalObjectDisplayablePropertiesProvider ifcExternalObjectDisplayablePropertiesProvider;
		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;
		/// <summary>
		/// Backs StatusMessage; it is null when element properties are available and holds the
		/// connect prompt otherwise.
		/// </summary>
		private string connectionStatusMessage;

		public ExternalItemPropertyPanelViewModel(Mediator scope, IAsyncHelper asyncHelper,
			IPerspectiveModule currentPerspective,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry,
			IIfcExternalObjectDisplayablePropertiesProvider ifcExternalObjectDisplayablePropertiesProvider,
			IPropertyPanelProviderRepository propertyPropertyPanelProviderRepository, IAttributeDecimalDigitsProvider decimalDigitsProvider)
			: base(scope, propertyPropertyPanelProviderRepository, currentPerspective) {
			this.scope = scope;
			this.asyncHelper = asyncHelper;
			this.externalDataSourceRegistry = externalDataSourceRegistry;
			this.ifcExternalObjectDisplayablePropertiesProvider = ifcExternalObjectDisplayablePropertiesProvider;
			this.decimalDigitsProvider = decimalDigitsProvider;

			// This handler is removed in OnUnsubscribeFromEvents.
			this.externalDataSourceRegistry.ConnectionChanged += OnConnectionChanged;

			// Runs once now so that the subscriptions and the status match the registry state at
			// construction.
			OnConnectionChanged();
		}

		public override string StatusMessage {
			get { return connectionStatusMessage; }
			set {
				// An unchanged value raises no change notification.
				if (connectionStatusMessage == value) {
					return;
				}
				connectionStatusMessage = value;
				Notify(nameof(StatusMessage));
			}
		}

		protected sealed override string PaneName => Language.GetLang("LANG_IFC_PROPERTIES");

		public override void OnIsVisibleChanged() {
			// When the pane becomes visible it catches up on changes it skipped while hidden: it
			// shows the first selected external item or clears the pane, then applies the current
			// focus.
			if (IsPaneVisible) {
				MediatorFocus focus = Scope.Focus;
				ShowOrCleanIfcProperties(scope.For<IExternalItem>().Selection.Get().FirstOrDefault());
				OnFocusChanged(focus.GetFocusedEntityType());
			} else {
				// While hidden, the existing properties view only has its updates suspended and is
				// not rebuilt.
				Properties?.SuspendUpdate();
			}
		}

		protected override void OnUnsubscribeFromEvents() {
			base.OnUnsubscribeFromEvents();
			externalDataSourceRegistry.ConnectionChanged -= OnConnectionChanged;
			UnsubscribeFromEvents();
		}

		protected override void OnFocusChanged(Type focusedEntityType) {
			if (!IsPaneVisible) {
				return;
			}

			// A null focus clears the pane, while focus on any type other than IExternalItem
			// leaves the pane contents unchanged.
			if (focusedEntityType == null) {
				CleanPane();
				return;
			}

			if (focusedEntityType != typeof(IExternalItem)) {
				return;
			}

			// When external items are already displayed, the view model is not rebuilt.
			if (CurrentlyDisplayedType == focusedEntityType) {
				return;
			}

			CurrentlyDisplayedType = typeof(IExternalItem);
			LogicalSelection = CreatePropertyViewModel();
			UpdatePanelToMatchLogicalSelection();
		}

		protected override bool CanCreatePropertyPanelFor() {
			// True when any registered provider accepts CurrentlyDisplayedType.
			return PropertyPanelProviderRepository.ViewModelProviders.Any(provider => provider.CanProvideFor(CurrentlyDisplayedType));
		}

		protected override IDynamicPropertiesViewModel CreatePropertyViewModel() {
			var selectionProvider = new MediatorSelectionProvider<IExternalItem>(scope);
			// The provider is initialized before it is handed to the view model.
			selectionProvider.Initialize();

			return new IfcExternalObjectDisplayablePropertyTypeViewModel<IExternalItem>(scope, asyncHelper,
				ifcExternalObjectDisplayablePropertiesProvider, selectionProvider, CurrentPerspective, decimalDigitsProvider);
		}

		/// <summary>
		/// Called only from OnConnectionChanged, right after UnsubscribeFromEvents, so each handler
		/// is attached once at most.
		/// </summary>
		private void SubscribeToEvents() {
			scope.For<IExternalItem>().Edit.After += OnExternalItemChanged;
			scope.For<IExternalItem>().Selection.Changed.After += OnExternalItemSelectionChanged;
			scope.For<Domain.RoomLevel>().Selection.Changed.After += OnRoomLevelChanged;
			scope.For<Domain.Occurrence>().Selection.Changed.After += OnOccurrenceChanged;
		}

		private void UnsubscribeFromEvents() {
			scope.For<IExternalItem>().Edit.After -= OnExternalItemChanged;
			scope.For<IExternalItem>().Selection.Changed.After -= OnExternalItemSelectionChanged;
			scope.For<Domain.RoomLevel>().Selection.Changed.After -= OnRoomLevelChanged;
			scope.For<Domain.Occurrence>().Selection.Changed.After -= OnOccurrenceChanged;
		}

		private void OnExternalItemChanged(System.Collections.Generic.IList<IExternalItem> externalItems) {
			// Edits pass reloadingElement as true so that the pane rebuilds even though it already
			// shows external items.
			ShowOrCleanIfcProperties(externalItems.FirstOrDefault(), true);
		}

		private void OnExternalItemSelectionChanged(System.Collections.Generic.IList<IExternalItem> externalItems) {
			ShowOrCleanIfcProperties(externalItems.FirstOrDefault());
		}

		private void OnRoomLevelChanged(System.Collections.Generic.IList<Domain.RoomLevel> levels) {
			// The cast gives access to GetCurrent; if there is no current source or no room level
			// handler, the method returns and the external selection stays as it was.
			var externalRoomLevels = ((IExternalDataSourceRegistry)externalDataSourceRegistry).GetCurrent()
				?.GetObjectHandler<Domain.RoomLevel, Integration.Concepts.ExternalDataSources.Rooms.IExternalRoomLevel>();
			if (externalRoomLevels == null) {
				return;
			}

			// Only the first linked match is used, and its external element becomes the single
			// selected external item; with no link, the selection and the pane are cleared.
			var obj = externalRoomLevels.GetMatchResult(levels).Linked.FirstOrDefault()?.ExternalElement;
			if (obj != null) {
				scope.For<IExternalItem>().Selection.Set((IExternalItem)obj);
				ShowOrCleanIfcProperties(obj);
			} else {
				scope.For<IExternalItem>().Selection.Clear();
				ShowOrCleanIfcProperties(null);
			}
		}

		private void OnOccurrenceChanged(System.Collections.Generic.IList<Domain.Occurrence> occurrences) {
			var externalOccurrences = ((IExternalDataSourceRegistry)externalDataSourceRegistry).GetCurrent()
				?.GetObjectHandler<Domain.Occurrence, Integration.Concepts.ExternalDataSources.Occurrences.IExternalOccurrence>();
			if (externalOccurrences == null) {
				return;
			}

			// Takes the external elements of the first linked occurrence as a list; when nothing
			// is linked, the ?. operator yields null.
			var element = externalOccurrences.GetMatchResult(occurrences).Linked.FirstOrDefault()?.ExternalElements.AsList();

			// A null or empty list clears both the external selection and the pane; otherwise all
			// elements are selected and the first one is displayed.
			if (!element.IsNullOrEmpty()) {
				scope.For<IExternalItem>().Selection.Set(element);
				ShowOrCleanIfcProperties(element.FirstOrDefault());
			} else {
				scope.For<IExternalItem>().Selection.Clear();
				ShowOrCleanIfcProperties(null);
			}
		}

		private void ShowOrCleanIfcProperties(IExternalItem externalElement) {
			ShowOrCleanIfcProperties(externalElement, false);
		}

		/// <summary>
		/// The order of checks is: a hidden pane does nothing, a null element clears the pane, and
		/// a pane already showing external items is skipped unless reloadingElement is true. The
		/// element is not passed on, because the new view model reads the mediator selection
		/// itself.
		/// </summary>
		private void ShowOrCleanIfcProperties(IExternalItem externalElement, bool reloadingElement) {
			if (!IsPaneVisible) {
				return;
			}
			if (externalElement == null) {
				CleanPane();
				return;
			}
			if ((CurrentlyDisplayedType == typeof(IExternalItem)) && !reloadingElement) {
				return;
			}

			CurrentlyDisplayedType = typeof(IExternalItem);
			LogicalSelection = CreatePropertyViewModel();
			UpdatePanelToMatchLogicalSelection();
		}

		private void CleanPane() {
			// Resetting the type to null lets the next display request pass the already-showing
			// check and rebuild.
			CurrentlyDisplayedType = null;
			LogicalSelection = null;
			UpdatePanelToMatchLogicalSelection();
		}

		private void OnConnectionChanged() {
			bool supportsElementProperties = false;
			// Element properties count as supported only when the registry is connected, a current
			// data source exists and that source reports GET_ELEMENT_PROPERTIES.
			if (externalDataSourceRegistry.IsConnected) {
				var externalDataSource = externalDataSourceRegistry.GetCurrentDataSource();
				supportsElementProperties = (externalDataSource != null) && externalDataSource.SupportsFeature(ExternalDataSourceFeatures.GET_ELEMENT_PROPERTIES);
			}
			// Detached on both paths, after the source has been asked, so a repeated connect
			// does not subscribe twice.
			UnsubscribeFromEvents();
			if (supportsElementProperties) {
				SubscribeToEvents();
				StatusMessage = null;
				return;
			}
			// When the feature is unsupported, the handlers stay detached and the prompt is shown,
			// but the pane's current contents are not cleared here.
			StatusMessage = Language.GetLang("LANG_CONNECT_TO_IFC");
		}
	}
}
