/*
 * Supplies property-pane view models for any type implementing IDisplayablePropertiesProvider, by
 * reflectively creating a DisplayablePropertyTypeViewModel closed over that type.
 */
using System;

using Desktop.Common.MainViews;
using Frontend.WPF.View;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Property.Providers {
	public class ImplementsIDisplayablePropertiesProvider : PropertyPanelTypeViewModelProviderBase {
		private readonly IPerspectiveModule currentModule;
		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;

		public ImplementsIDisplayablePropertiesProvider(Mediator scope, IPerspectiveModule currentModule, IAttributeDecimalDigitsProvider decimalDigitsProvider) : base(scope) {
			this.currentModule = currentModule;
			this.decimalDigitsProvider = decimalDigitsProvider;
		}

		public override bool CanProvideFor(Type type) {
			// Accepts the interface itself and any class or interface assignable to it.
			return typeof(IDisplayablePropertiesProvider).IsAssignableFrom(type);
		}

		public override IDynamicPropertiesViewModel CreateViewModelForType(Type type, IView view) {
			// The argument order must match the DisplayablePropertyTypeViewModel constructor's
			// parameters; the view parameter is not used.
			return (IDynamicPropertiesViewModel)Activator.CreateInstance(typeof(DisplayablePropertyTypeViewModel<>).MakeGenericType(type), Scope, currentModule,
				MediatorSelectionProvider<object>.CreateFor(type, Scope), decimalDigitsProvider);
		}
	}
}
