/*
 * Runs the edit dialog for one existing equipment item, with a property grid and a specification
 * panel. LoadAsync must run first: it sets Item, publishes it as the dialog mediator's selection
 * and loads both panels. Saving first saves the properties, then persists the item inside a
 * global-mediator edit scope, then saves the specification and reloads the properties. Closing
 * through CloseCommand or CheckIfCanClosePromptToSaveAsync asks Yes/No/Cancel when anything is
 * unsaved, and only Cancel keeps the dialog open. Tab changes toggle the help text and set the
 * dialog focus for custom tab content.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Desktop.Common;
using Desktop.Common.Articles;
using Desktop.Common.DynGui;
using Desktop.Common.ExistingEquipments;
using Desktop.Common.Managers;
using Desktop.Common.MainViews;
using Desktop.Common.Property;
using Desktop.Common.Property.Model;
using Desktop.DynGui.ExistingEquipments.DialogDataProviders;
using Desktop.Common.Specification.ViewModels;
using Domain;
using Domain.DynGui;
using Domain.Services;
using Domain.Services.DynGUI;
using Infrastructure.Data;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Services;
using Frontend.Infrastructure.Notification;
using Frontend.WPF;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Frontend.WPF.ViewModels;
using Frontend.WPF.VisualTree;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Languages;
using static Frontend.WPF.Services.MessageBoxServiceExtensions;

namespace Desktop.DynGui.ExistingEquipments;

public sealed class ExistingEquipmentDialogViewModel : ViewModel, IExistingEquipmentDialogViewModel, ISupportSavingChangesBeforeClose
{
    private readonly Mediator globalMediator;
    private readonly Mediator dialogMediator;
    private readonly IUserPermission user;
    private readonly IPerspectiveModule module;
    private readonly IMessageBoxService messageBoxService;
    private readonly IDbItemPersister<ExistingEquipment> persister;
    private readonly ExistingEquipmentLabel label;
    private readonly Func<ExistingEquipmentDisplayablePropertiesProvider> propertiesProvider;
    private readonly IDbItemBuilder<ExistingEquipment> builder;
    private readonly IVisualTreeService visualTreeService;

    /// <summary>
    /// Stays null until LoadAsync assigns Item; Title and SaveAsync read it, so both assume
    /// LoadAsync has run.
    /// </summary>
    private ExistingEquipment item = null!;
    private bool showHelpText;

    public ExistingEquipmentDialogViewModel([PerspectiveContext]Mediator globalMediator, Mediator dialogMediator, IUser user, IPerspectiveModule module, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, IDynGuiModelProvider modelProvider, ISqlExecuter executer, Func<IExistingEquipmentFieldDataManager> getFieldDataManager, IDbItemPersister<ExistingEquipment> persister, ExistingEquipmentLabel label, Func<ExistingEquipmentDisplayablePropertiesProvider> propertiesProvider, IDbItemBuilder<ExistingEquipment> builder, IPropertiesDrawer propertiesDrawer, IAttributeDecimalDigitsProvider decimalDigitsProvider, IVisualTreeService visualTreeService)
    {
        this.globalMediator = globalMediator;
        this.dialogMediator = dialogMediator;
        this.user = user;
        this.module = module;
        this.messageBoxService = messageBoxService;
        this.persister = persister;
        this.label = label;
        this.propertiesProvider = propertiesProvider;
        this.builder = builder;
        this.visualTreeService = visualTreeService;
        // The null-forgiving operator assumes the provider already has an article data model when
        // this view model is built.
        DynGuiModel = modelProvider.ArticleDataModel!;
        Properties = new(new ElementGroupBuilder(decimalDigitsProvider), propertiesDrawer);
        // The specification starts with an empty list; LoadAsync supplies the equipment later.
        Specification = new(this.globalMediator, user, new List<ExistingEquipment>(), articleLevelInheritedPropertiesManager, messageBoxService, executer, getFieldDataManager);
        // CanExecute checks only the ItemWrite permission, not whether anything changed; LoadAsync
        // calls RaiseCanExecuteChanged so bound buttons query it again.
        SaveCommand = new(async (_, ct) => await SaveAsync(ct), _ => CanSave());
        CloseCommand = new(CancelAsync);
        SelectionChangedCommand = new(TabSelectionChangedAsync);
    }

    public bool ShowHelpText
    {
        get => showHelpText;
        set
        {
            showHelpText = value;
            Notify(nameof(ShowHelpText));
        }
    }

    public PropertyDialogViewModel Properties { get; }
    public ExistingEquipmentSpecificationViewModel Specification { get; }
    public DynGuiModel DynGuiModel { get; }

    public AsyncDelegateCommand SaveCommand { get; }
    public AsyncDelegateCommand CloseCommand { get; }
    public AsyncDelegateCommand SelectionChangedCommand { get; }
    public ExistingEquipment Item
    {
        get => item;
        set
        {
            // Assigning an equal item raises no change notification.
            if (Equals(item, value))
            {
                return;
            }

            item = value;
            Notify(nameof(Item));
        }
    }
    /// <summary>
    /// Recomputed from the current Item through the label on each read.
    /// </summary>
    public string Title => label.Get(Item);

    public async Task LoadAsync(ExistingEquipment existingItem, CancellationToken cancellationToken = default)
    {
        Item = existingItem;
        // The selection is set before the panels load, so dialog-mediator handlers see this item
        // as selected while Properties and Specification are filled.
        await dialogMediator.For<ExistingEquipment>().Selection.SetAsync(existingItem, cancellationToken);
        // Each load builds a new data provider with a fresh properties provider from the factory
        // delegate.
        await Properties.LoadAsync(new EditExistingEquipmentDialogDataProvider(existingItem, propertiesProvider(), builder), null, cancellationToken);
        await Specification.LoadArticlesAsync(new List<ExistingEquipment>{item}, cancellationToken);

        // The Properties and Specification references never change, so these notifications serve
        // only to make bindings refresh after the reload.
        Notify(nameof(Properties));
        Notify(nameof(Specification));

        SaveCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Backs ISupportSavingChangesBeforeClose: true lets the close go ahead, and false comes only
    /// from a Cancel answer.
    /// </summary>
    public Task<bool> CheckIfCanClosePromptToSaveAsync(CancellationToken cancellationToken)
    {
        return AskToSaveIfUnsavedChangesAsync(cancellationToken);
    }

    /// <summary>
    /// Unloads the property grid and removes the handlers registered for this instance on the
    /// global mediator and on the module views.
    /// </summary>
    protected override async Task OnDeactivatingAsync(CancellationToken cancellationToken)
    {
        Properties.Unload();
        await globalMediator.RemoveAllHandlersForAsync(this, cancellationToken);
        await module.Views.RemoveHandlersForAsync(this, cancellationToken);
    }

    private async Task SaveAsync(CancellationToken cancellationToken)
    {
        // The property panel's CanSave works as its change check; the item is persisted only when
        // the panel had something to save.
        if (Properties.CanSave())
        {
            await Properties.SaveAsync(cancellationToken);
            var itemToSave = item;

            //save equipment item changes in the ExistingEquipmentDialog
            if (itemToSave.IsModified)
            {
                using var edit = await globalMediator.For<ExistingEquipment>()
                    .Edit
                    .BeginAsync(itemToSave, cancellationToken);

                if (await persister.SaveAsync(itemToSave, cancellationToken))
                {
                    await edit.CompleteAsync(itemToSave, cancellationToken);
                }
            }
        }

        //save specification
        if (!Specification.IsReadOnly && Specification.HasUnsavedChanges())
        {
            await Specification.SaveAsync(cancellationToken);
            // After a specification save, the grid is reloaded from Item with a new provider so it
            // shows the item's current state.
            await Properties.LoadAsync(new EditExistingEquipmentDialogDataProvider(Item, propertiesProvider(), builder), null, cancellationToken);
            Notify(nameof(Properties));
        }
    }

    private bool CanSave()
    {
        return user.Has(Permission.ItemWrite);
    }

    private async Task CancelAsync(object? parameter, CancellationToken cancellationToken)
    {
        if (!await AskToSaveIfUnsavedChangesAsync(cancellationToken))
        {
            return;
        }

        // This point is reached on Yes, on No, and when nothing had changed; only Cancel returns
        // early above.
        DialogResult = true;
        Close();
    }

    private async Task<bool> AskToSaveIfUnsavedChangesAsync(CancellationToken cancellationToken)
    {
        // With no pending changes the method returns true and shows no prompt.
        if (!HasUnsavedChanges())
        {
            return true;
        }

        var messageBoxResult = messageBoxService.YesNoCancel(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_DATA_CHANGED_CAPTION"));

        // Yes saves and then allows closing. No, and any other result, allows closing without
        // saving. Cancel returns false.
        switch (messageBoxResult)
        {
            case MessageBoxResult.Yes:
                await SaveAsync(cancellationToken);
                break;
            case MessageBoxResult.Cancel:
                return false;
        }

        return true;
    }

    private bool HasUnsavedChanges()
    {
        // Returns false if either panel is null. Otherwise a change counts as unsaved when the
        // property panel can save or the specification reports changes.
        return Properties is not null
               && Specification is not null
               && (Properties.CanSave() || Specification.HasUnsavedChanges());
    }

    private async Task TabSelectionChangedAsync(object? o, CancellationToken cancellationToken)
    {
        // SelectionChanged is a routed event, so a change in a nested list or combo box also
        // arrives here; checking that Source is a TabControl ignores those events.
        if ((o as SelectionChangedEventArgs)?.Source is not TabControl tabControl)
        {
            return;
        }

        ShowHelpText = ShouldShowHelpText(tabControl);
        // Requires the tab control's items to be TabItem instances; the cast throws otherwise.
        var item = (TabItem)tabControl.SelectedItem;

        if (item.DataContext is not ICustomTabContent)
        {
            return;
        }

        // Marks this view model's ExistingEquipment content as focused on the dialog mediator.
        await dialogMediator.Focus.SetAsync(typeof(ExistingEquipmentDialogViewModel), typeof(ExistingEquipment), cancellationToken);
    }

    private bool ShouldShowHelpText(TabControl tabControl)
    {
        // Casts the selected tab to ContentControl and searches its content for a FlagColumnGrid;
        // the help text shows only when one is found.
        var flagColumnGrid = visualTreeService.FindContentOfType<FlagColumnGrid>((ContentControl)tabControl.SelectedItem);
        return flagColumnGrid is not null;
    }
}
