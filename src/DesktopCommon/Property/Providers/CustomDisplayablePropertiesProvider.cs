/*
 * Supplies property-pane view models for types handled by any discovered
 * IIfcExternalObjectDisplayablePropertiesProvider implementation. The constructor finds all
 * implementing types and resolves one instance of each from the DI container. CanProvideFor and
 * CreateViewModelForType match a selected type against each instance's SupportedTypes.
 * CreateViewModelForType then builds, by reflection, an
 * IfcExternalObjectDisplayablePropertyTypeViewModel closed over that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure;
using Frontend.WPF.View;
using Frontend.Infrastructure.Notification;

using Infrastructure.Extensions;
using Infrastructure.TypeDiscovery;

namespace Desktop.Common.Property.Providers {
	public class CustomDisplayablePropertiesProvider : PropertyPanelTypeViewModelProviderBase {
		private readonly IPerspectiveModule currentPerspectiveModule;
		private readonly IAsyncHelper asyncHelper;
		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;
		private readonly IList<IIfcExternalObjectDisplayablePropertiesProvider> customDisplayablePropertyProviders;

		public CustomDisplayablePropertiesProvider(Mediator scope, ITypeDiscoverer typeDiscoverer, IPerspectiveModule currentPerspectiveModule,
			IAsyncHelper asyncHelper, IAttributeDecimalDigitsProvider decimalDigitsProvider) : base(scope) {
			this.currentPerspectiveModule = currentPerspectiveModule;
			this.asyncHelper = asyncHelper;
			this.decimalDigitsProvider = decimalDigitsProvider;
			customDisplayablePropertyProviders = new List<IIfcExternalObjectDisplayablePropertiesProvider>();

			// Providers are discovered and resolved only once, at construction; later changes are
			// not picked up.
			var providerTypes = typeDiscoverer.FindMultiple<IIfcExternalObjectDisplayablePropertiesProvider>();
			providerTypes.ForEach(type => {
				customDisplayablePropertyProviders.Add((IIfcExternalObjectDisplayablePropertiesProvider) Frontend.Infrastructure.DI.Container.Instance.Get(type));
			});
		}

		public override bool CanProvideFor(Type type) {
			return customDisplayablePropertyProviders.Any(provider => SupportsType(provider.SupportedTypes, type));
		}

		public override IDynamicPropertiesViewModel CreateViewModelForType(Type type, IView view) {
			// The first matching provider in discovery order is used; First throws
			// InvalidOperationException when none matches, so CanProvideFor must be true for the
			// type.
			var matchingProvider = customDisplayablePropertyProviders.First(provider => SupportsType(provider.SupportedTypes, type));
			// The argument order must match the view model constructor's parameter order exactly,
			// or Activator.CreateInstance fails at runtime; the view parameter is not used.
			return (IDynamicPropertiesViewModel)Activator.CreateInstance(typeof(IfcExternalObjectDisplayablePropertyTypeViewModel<>).MakeGenericType(type), Scope, asyncHelper, matchingProvider,
				MediatorSelectionProvider<object>.CreateFor(type, Scope), currentPerspectiveModule, decimalDigitsProvider);
		}

		/// <summary>
		/// Matches in either direction: equal types, a selected type derived from the supported
		/// one, a selected type that the supported type can be assigned to, or a selected type that
		/// implements the supported interface. For example, supported type C implementing
		/// IExternalItem and selected type IExternalItem match through the third test.
		/// </summary>
		private static bool SupportsType(Type supportedType, Type selectedType) {
			return supportedType == selectedType ||
					selectedType.IsSubclassOf(supportedType) ||
					selectedType.IsAssignableFrom(supportedType) ||
					selectedType.GetInterfaces().Contains(supportedType);
		}
	}
}
