/*
 * Shows the IFC properties of the first selected item by loading them through a shared provider in
 * background work and building the control on the main dispatcher. Update composes two actions
 * with Bind. The background action loads the provider and converts its groups, and the
 * main-dispatcher action creates or clears PropertyVM and then always notifies, focuses and raises
 * SelectionHandled. asyncHelper.Async runs both against the view of the shown
 * ExternalItemPropertyPanelViewModel. Saves go through the mediator edit command, using the IFC
 * objects behind the edited providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.Property.Model;
using Desktop.Common.Utilities;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Infrastructure.DynGUI;
using Infrastructure.ORM;
using Integration.Ifc.Model;
using Languages;

namespace Desktop.Common.Property.Providers {
	public class IfcExternalObjectDisplayablePropertyTypeViewModel<T> : PropertyTypeViewModel<T> where T : class {
		private readonly IAsyncHelper asyncHelper;
		private readonly IIfcExternalObjectDisplayablePropertiesProvider displayablePropertiesProvider;
		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;

		public IfcExternalObjectDisplayablePropertyTypeViewModel(Mediator scope, IAsyncHelper asyncHelper,
			IIfcExternalObjectDisplayablePropertiesProvider displayablePropertiesProvider,
			IPropertyPaneSelectionProvider<T> selectionChangeNotifier, IPerspectiveModule currentModule, IAttributeDecimalDigitsProvider decimalDigitsProvider)
			: base(scope, currentModule, selectionChangeNotifier) {
			this.asyncHelper = asyncHelper;
			this.displayablePropertiesProvider = displayablePropertiesProvider;
			this.decimalDigitsProvider = decimalDigitsProvider;

			Update(Scope.For<T>().Selection.Get().ToList());
		}

		protected sealed override void Update(IList<T> originalSelection) {
			var selectedItem = originalSelection.FirstOrDefault();

			// Empty seeds that Bind extends; a selection that is not an IFC item leaves the
			// background action empty.
			Action doWorkInBackground = () => { };
			Action doWorkOnMainDispatcher = () => { };

			// An empty selection also takes this branch, because FirstOrDefault returns null, and
			// PropertyVM is cleared.
			if (!(selectedItem is IExternalIfcItem)) {
				doWorkOnMainDispatcher = doWorkOnMainDispatcher.Bind(() => {
					PropertyVM = null;
				});
			} else {
				// Both closures capture these locals: the background action writes them and the
				// main-dispatcher action reads them, so the main action depends on the background
				// one having finished.
				Frontend.Controls.WPF.Property.IDisplayablePropertiesGroupCollection displayablePropertiesGroupCollection = null;
				IList<IElementsGroup> elementsGroups = null;

				doWorkInBackground = doWorkInBackground.Bind(() => {
					asyncHelper.SetAdornerText(Language.GetLang("LANG_FETCHING_PROPERTIES"));
					// Load fills the shared provider before its groups are read, and that same
					// instance is later loaded into the control as the edited item.
					displayablePropertiesProvider.Load((IExternalIfcItem) selectedItem);
					displayablePropertiesGroupCollection = displayablePropertiesProvider.GetDisplayablePropertiesGroupCollection();
					asyncHelper.SetAdornerText(Language.GetLang("LANG_UPDATING_USER_INTERFACE"));

					var elementGroupCollectionBuilder = new ElementGroupBuilder(decimalDigitsProvider);
					elementsGroups = elementGroupCollectionBuilder.GetGroups(displayablePropertiesGroupCollection.Groups);
				});
				doWorkOnMainDispatcher = doWorkOnMainDispatcher.Bind(() => {
					// Always a single-item control, since only the first selected item is loaded.
					PropertyVM = new PropertyControlViewModel(false) {
						ElementsGroups = elementsGroups,
						Definitions = displayablePropertiesGroupCollection.Definitions
					};
					PropertyVM.Saved += OnSaved;
					PropertyVM.LoadItem(new List<Frontend.Controls.WPF.Property.IDisplayablePropertiesProvider> { displayablePropertiesProvider });
				});
			}

			// Appended after either branch, so the notifications and SelectionHandled run on every
			// update, and focus is set only when PropertyVM exists.
			doWorkOnMainDispatcher = doWorkOnMainDispatcher.Bind(() => {
				Notify(() => PropertyVM);
				Notify(() => View);

				PropertyVM?.SetFocus();
				RaiseSelectionHandled();
			});

			// Uses the view of the shown external item panel whatever T is.
			var view = CurrentModule.Views.GetIfShown(typeof(ExternalItemPropertyPanelViewModel)).ViewModel.View as IView;
			asyncHelper.Async(view, doWorkInBackground, doWorkOnMainDispatcher);
		}

		private void OnSaved(PropertyControlViewModelSaveEventArgs args) {
			if (args == null) {
				throw new ArgumentNullException(nameof(args));
			}

			// Each edited item is an IFC provider; its IfcObject is cast to T for Edit.Execute,
			// and a false result sets Cancel.
			if (!Scope.For<T>().Edit.Execute(
				args.Items.Cast<IIfcExternalObjectDisplayablePropertiesProvider>().Select(x => x.IfcObject).Cast<T>().ToList(), t => args.SaveCallback(args.Items))) {
				args.Cancel = true;
			}
		}
	}
}
