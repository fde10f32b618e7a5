/*
 * Drives the dialog for one existing equipment item, which has a property grid and a specification
 * tab. Load must run first: it sets the item, publishes it as the dialog mediator's selection,
 * builds a grid data provider and loads the item into the specification. Save writes grid changes
 * through the global mediator's edit action and the persister, then saves the specification and
 * reloads the grid. Closing offers to save pending changes, and Unload detaches handlers tied to
 * this instance.
 */
namespace Desktop.Common.ExistingEquipments
{
	using System;
	using Commands;
	using DynGui;
	using Domain;
	using Domain.DynGui;
	using Domain.ORM;
	using Domain.Services.DynGUI;
	using Frontend.Infrastructure.Commands;
	using Frontend.Infrastructure.Notification;
	using Frontend.WPF.Services;
	using Frontend.WPF.ViewModel;
	using Infrastructure.Data;
	using Infrastructure.ORM.Persistence;
	using Infrastructure.ORM.Property.Mapper;
	using Infrastructure.UI.WPF.Field.Types;
	using Languages;
	using Managers;
	using MainViews;
	using Property;
	using Specification;
	using Specification.ViewModels;
	using System.Collections.Generic;
	using Infrastructure.ORM;
	using Configuration;

	public class ExistingEquipmentDialogViewModel : ViewModelBase
	{
		private readonly Mediator globalMediator;
		private readonly Mediator dialogMediator;
		private readonly IUserPermission user;
		private readonly IPerspectiveModule module;
		private readonly IMessageBoxService messageBoxService;
		private readonly ISqlExecuter executer;
		private readonly IDbItemPersister<ExistingEquipment> persister;
		private readonly ExistingEquipmentLabel label;
		/// <summary>
		/// Called each time a grid data provider is built, both in Load and after a specification
		/// save.
		/// </summary>
		private readonly Func<ExistingEquipmentDisplayablePropertiesProvider> propertiesProvider;

		public ExistingEquipmentDialogViewModel(
			[PerspectiveContext] Mediator globalMediator,
			Mediator dialogMediator,
			IUserPermission user,
			IPerspectiveModule module,
			IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager,
			IMessageBoxService messageBoxService,
			ISqlExecuter executer,
			IWindowCacheProvider windowCacheProvider,
			Func<IExistingEquipmentFieldDataManager> getFieldDataManager,
			IDbItemPersister<ExistingEquipment> persister,
			ExistingEquipmentLabel label,
			Func<ExistingEquipmentDisplayablePropertiesProvider> propertiesProvider,
			IAttributeDecimalDigitsProvider decimalDigitsProvider)
		{
			this.globalMediator = globalMediator;
			this.dialogMediator = dialogMediator;
			this.user = user;
			this.module = module;
			this.messageBoxService = messageBoxService;
			this.executer = executer;
			this.persister = persister;
			this.label = label;
			this.propertiesProvider = propertiesProvider;

			this.WindowCache = windowCacheProvider.ArticleTypeWindowCache;
			this.Properties = new PropertyDialogViewModel(new Property.Model.ElementGroupBuilder(decimalDigitsProvider));

			// Starts with an empty list; Load later gives it the single item.
			this.Specification = new ExistingEquipmentSpecificationViewModel(
				this.globalMediator,
				this.user,
				new List<ExistingEquipment>(),
				articleLevelInheritedPropertiesManager,
				messageBoxService,
				executer,
				getFieldDataManager);

			// CanSave gates the button, and Load raises CanExecuteChanged so the state is checked
			// again once an item exists.
			this.SaveCommand = new DelegateCommand(o => this.Save(), o => this.CanSave());
			this.CloseCommand = new DelegateCommand(this.Cancel);
			this.SelectionChangedCommand = new DelegateCommand(this.TabSelectionChanged);
		}

		public PropertyDialogViewModel Properties { get; }
		public ExistingEquipmentSpecificationViewModel Specification { get; }
		public WindowCache WindowCache { get; }
		public DelegateCommand SaveCommand { get; }
		public DelegateCommand CloseCommand { get; }
		public DelegateCommand SelectionChangedCommand { get; }

		private ExistingEquipment item;
		public ExistingEquipment Item
		{
			get
			{
				return this.item;
			}
			set
			{
				if (Equals(this.item, value))
				{
					return;
				}
				this.item = value;
				this.Notify(() => this.Item);
			}
		}

		public string Title => this.label.Get(this.Item);

		public void Load(ExistingEquipment existingItem)
		{
			this.Item = existingItem;
			this.dialogMediator.For<ExistingEquipment>().Selection.Set(existingItem);

			this.Properties.Load(new EditExistingEquipmentDialogDataProvider(
				existingItem,
				this.propertiesProvider(),
				this.executer));

			this.Specification.LoadArticles(new List<ExistingEquipment> { this.item });

			this.Notify(() => this.Properties);
			this.Notify(() => this.Specification);

			this.SaveCommand.RaiseCanExecuteChanged();
		}


		public void Unload()
		{
			this.Properties.Unload();

			// Detaches handlers tied to this instance from the perspective-wide mediator and
			// views, so they stop calling into a closed dialog.
			this.globalMediator.RemoveAllHandlersFor(this);
			this.module.Views.RemoveHandlersFor(this);
		}

		private void Save()
		{
			// Properties.CanSave is also the pending-changes test in HasUnsavedChanges; when it
			// holds, the grid writes its values into the item before the modified check.
			if (this.Properties.CanSave())
			{
				this.Properties.Save();
				if (this.item.IsModified)
				{
					// The edit action receives the item together with a delegate that persists it.
					this.globalMediator.For<ExistingEquipment>()
						.Edit
						.Execute(new[] { this.item }, e => this.persister.Save(e));
				}
			}

			if (!this.Specification.IsReadOnly && this.Specification.HasUnsavedChanges())
			{
				this.Specification.Save();
				// Rebuilt after the specification saves, because the grid's provider loaded the
				// item before that save.
				this.Properties.Load(new EditExistingEquipmentDialogDataProvider(
					this.Item,
					this.propertiesProvider(),
					this.executer));

				this.Notify(() => this.Properties);
			}
		}

		private bool CanSave()
		{
			// Saving is allowed when the rights value is at or below ReadWriteRights in the enum's
			// ordering.
			return this.user.EquipmentRights <= UserRightsToObject.ReadWriteRights;
		}

		private void Cancel(object obj)
		{
			if (!this.AskToSaveIfUnsavedChanges())
			{
				return;
			}

			// Also reached after the user answers No, so discarding changes still closes with a
			// true result.
			this.DialogResult = true;
			this.Close();
		}

		private bool AskToSaveIfUnsavedChanges()
		{
			if (this.HasUnsavedChanges())
			{
				var dialogResult = this.messageBoxService.YesNoCancel(
					Language.GetLang("LANG_DATA_CHANGED_DESC"),
					Language.GetLang("LANG_DATA_CHANGED_CAPTION"));

				// Cancel keeps the dialog open, Yes saves first, and No falls through and closes
				// without saving.
				if (dialogResult == System.Windows.MessageBoxResult.Cancel)
				{
					return false;
				}

				if (dialogResult == System.Windows.MessageBoxResult.Yes)
				{
					this.Save();
				}
			}
			return true;
		}

		private bool HasUnsavedChanges()
		{
			// With neither part pending, no prompt appears.
			return this.Properties != null && this.Specification != null
				&& (this.Properties.CanSave() || this.Specification.HasUnsavedChanges());
		}

		private void TabSelectionChanged(object o)
		{
			// Only SelectionChanged events raised by a TabControl are handled; other events, and
			// tabs whose content is not ICustomTabContent, are ignored.
			var tabControl = (o as System.Windows.Controls.SelectionChangedEventArgs)?.Source
				as System.Windows.Controls.TabControl;

			if (tabControl == null)
			{
				return;
			}

			var tabContent = ((System.Windows.Controls.TabItem) tabControl.SelectedItem).DataContext as ICustomTabContent;

			if (tabContent == null)
			{
				return;
			}

			// Focus is set to this view model and the equipment type before the tab loads its
			// content.
			this.dialogMediator.Focus.Set(typeof(ExistingEquipmentDialogViewModel), typeof(ExistingEquipment));
			tabContent.Load();
		}
	}
}
