/*
 * Shows a property dialog for an article linked to an external model item. Show queues the work on
 * the ArchiCAD context. The internal method then loads the linked item into the properties
 * provider and builds the view model's groups and definitions from it. It wires save handling,
 * shows the dialog and afterwards fires the edit event for the article.
 */
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Integration.Concepts;
using Integration.Concepts.Model;
using Torvoza.Galtenix.ArchiCAD.PropertyPanel.DisplayablePropertiesProviders;
using Infrastructure.ORM;
using Desktop.Common.Property;
using Frontend.WPF.ViewModel;
using Desktop.Common.Dialogs;
using Frontend.WPF.Dialogs;
using Infrastructure.Property.Model;
using Frontend.Infrastructure;
using Infrastructure.ORM.Attribute;
using Desktop.Common.DisplayProperties;
using AddIns.UI.DisplayablePropertyProviders;
using Domain;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;

namespace Torvoza.Galtenix.ArchiCAD.Commands.Article {
	class ArticlePropertyDialogService {
		private readonly Mediator scope;

		private readonly AcLinkedArticleDisplayablePropertiesProvider propertiesProvider;

		private readonly ILinkedItemDisplayablePropertySaver saver;

		private readonly IAttributeDecimalDigitsProvider decimalDigitsProvider;

		public ArticlePropertyDialogService(Mediator scope, AcLinkedArticleDisplayablePropertiesProvider propertiesProvider, ILinkedItemDisplayablePropertySaver saver, IAttributeDecimalDigitsProvider decimalDigitsProvider) {
			this.scope = scope;
			this.propertiesProvider = propertiesProvider;
			this.saver = saver;
			this.decimalDigitsProvider = decimalDigitsProvider;
		}

		public void Show(Domain.Article article, IExternalItem externalItem) {
			ArchiCADContext.Proxy.ExecuteOnNextContextEntry(() => {
				ShowArticlePropertyDialogInternal(article, externalItem);
			});
		}

		private void ShowArticlePropertyDialogInternal(Domain.Article article, IExternalItem externalItem) {
			var propertyDialog = new SimplePropertyDialog() {
				WindowStyle = System.Windows.WindowStyle.SingleBorderWindow,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
				SizeToContent = System.Windows.SizeToContent.Manual,
				SaveSize = true,
				Width = 700,
				Height = 800
			};
			// Loaded first so the group collection and definitions below are built for this linked
			// item.
			propertiesProvider.Load(LinkedItem.Create(externalItem, article));
			var viewModel = new PropertyControlViewModel(false);
			var displayablePropertiesGroupCollection = propertiesProvider.GetDisplayablePropertiesGroupCollection();
			viewModel.ElementsGroups = new Desktop.Common.Property.Model.ElementGroupBuilder(decimalDigitsProvider).GetGroups(displayablePropertiesGroupCollection.Groups);
			viewModel.Definitions = displayablePropertiesGroupCollection.Definitions.ToList();
			// Definitions that can refresh their value options get the article, so their choices
			// fit this item.
			viewModel.Definitions.OfType<IRefreshValueOptions>().ForEach(d => {
				d.RefreshValueOptions(new[] { article });
			});
			viewModel.LoadItem(new List<IDisplayablePropertiesProvider> { propertiesProvider });
			viewModel.Saved += eventArgs => OnSaved(eventArgs);
			// Saving closes the dialog; the Saved event above fires separately.
			viewModel.SaveButtonClicked += () => {
				propertyDialog.Close();
			};
			var modelView = new SimplePropertyDialogViewModel(propertyDialog, viewModel);
			DialogHelper.ShowDialog(propertyDialog, modelView);
			// Fired once DialogHelper.ShowDialog returns, whether or not anything was saved.
			scope.For<IParametricItem>().Edit.FireAfter(article);
		}

		private void OnSaved(PropertyControlViewModelSaveEventArgs eventArg) {
			// Keeps only the saved providers that are linked-item providers and projects their
			// LinkedItem; providers of other types are dropped.
			var items = eventArg.Items.Select(g => new { g, d = g as ILinkedItemDisplayablePropertiesProvider }).Where(a => a.d != null).Select(a => a.d.LinkedItem);
		}
	}
}
