/*
 * Builds the editable property control for a selection of items that supply their own displayable
 * property groups, and sends the control's save and add requests back through the mediator's edit
 * and add commands for T. The constructor reads the current mediator selection once and passes it
 * to Update. Update rebuilds PropertyVM from the first selected item's group collection and wires
 * the save and add handlers. When the mediator command returns false, the handlers set Cancel on
 * the event args.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.Property.Model;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Common.Property {
	public class DisplayablePropertyTypeViewModel<T> : PropertyTypeViewModel<T> where T : class, IDisplayablePropertiesProvider {
		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;

		public DisplayablePropertyTypeViewModel(Mediator scope, IPerspectiveModule currentModule,
			IPropertyPaneSelectionProvider<T> selectionChangeNotifier,
			IAttributeDecimalDigitsProvider decimalDigitsProvider) : base(scope, currentModule, selectionChangeNotifier) {
			this.decimalDigitsProvider = decimalDigitsProvider;
			// Fills the control from the selection that exists at construction; Update is sealed,
			// so this class's version always runs.
			Update(Scope.For<T>().Selection.Get().ToList());
		}

		protected sealed override void Update(IList<T> originalSelection) {
			// Cleared first so that an empty selection leaves PropertyVM null, while the
			// notifications below still run.
			PropertyVM = null;

			if (originalSelection.Any()) {
				// The flag marks a multi-selection; for example, three selected items give true
				// and one gives false.
				PropertyVM = new PropertyControlViewModel(originalSelection.Count > 1);

				// The groups and definitions come from the first item only, and every selected
				// item is then loaded into that single layout.
				var displayablePropertiesGroupCollection = originalSelection.First().GetDisplayablePropertiesGroupCollection();
				var elementGroupCollectionBuilder = new ElementGroupBuilder(decimalDigitsProvider);
				PropertyVM.ElementsGroups = elementGroupCollectionBuilder.GetGroups(displayablePropertiesGroupCollection.Groups);
				PropertyVM.Definitions = displayablePropertiesGroupCollection.Definitions;

				PropertyVM.Saved += OnSaved;
				PropertyVM.Added += OnAdded;
				PropertyVM.LoadItem(originalSelection.Cast<IDisplayablePropertiesProvider>().ToList());

				RaiseSelectionHandled();
			}

			Notify(() => PropertyVM);
			Notify(() => View);

			if (PropertyVM != null) {
				// Focus is set only when every selected item is new; for example, one new item and
				// one existing item give no focus.
				if (originalSelection.All(x => x.IsNew)) {
					PropertyVM.SetFocus();
				}
			}
		}

		private void OnSaved(PropertyControlViewModelSaveEventArgs args) {
			var items = args.Items.ToList();
			// The items go to Edit.Execute cast to T, and its callback hands the same items to the
			// control's SaveCallback.
			if (!Scope.For<T>().Edit.Execute(items.Cast<T>().ToList(), t => args.SaveCallback(items))) {
				args.Cancel = true;
			}
		}

		private void OnAdded(PropertyControlViewModelSaveEventArgs args) {
			var items = args.Items.Cast<T>().ToList();
			// After a successful add, the added items become the selection and focus moves to the
			// pane type the mediator maps T to.
			if (Scope.For<T>().Add.Execute(items, t => args.SaveCallback(args.Items))) {
				Scope.For<T>().Selection.Set(items);
				Scope.Focus.Set(Mediator.GetPaneViewModelType(typeof(T)), typeof(T));
			} else {
				args.Cancel = true;
			}
		}
	}
}
