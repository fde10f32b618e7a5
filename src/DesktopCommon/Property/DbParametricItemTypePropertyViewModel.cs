namespace Desktop.Common.Property;

using Desktop.Common.DisplayProperties;
using Desktop.Common.MainViews;
using Desktop.Common.Property.Model;
using Domain;
using Frontend.Controls.WPF.Progress;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Threads;
using Frontend.WPF.View;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

/// <summary>
/// Property editor for Type-Tables and Sub-Tables
/// </summary>
public sealed class DbParametricItemTypePropertyViewModel<T> : PropertyTypeViewModel<T>, ISupportDirectTargeting
    where T : DbParametricItem, new()
{
    private readonly IView parent;
    private readonly ILoadingMessageService loadingMessageService;
    private readonly IDynElementGroupBuilder builder;
    private readonly IPropertyPaneSelectionProvider<T> selectionProvider;
    private readonly IDisplayablePropertiesProviderFactory displayablePropertiesProviderFactory;
    private readonly DisplayablePropertiesLoader<T> displayablePropertiesLoader;
    private readonly DisplayablePropertySaver<T> displayablePropertySaver;
    private readonly PropertyControlViewModelFactory propertyControlViewModelFactory;
    /// <summary>
    /// Wraps LoadAsync so that loads for the selection go through a single task object instead of
    /// each call running it directly.
    /// </summary>
    private readonly MonoTask<IReadOnlyCollection<T>> loadTask;
    /// <summary>
    /// Computed once per closed generic type: when T itself implements the provider interface,
    /// items are used as providers directly; otherwise each item is wrapped by the factory.
    /// </summary>
    private readonly bool isDisplayablePropertiesProvider = typeof(T).GetInterfaces().Contains(typeof(IDisplayablePropertiesProvider));

    public DbParametricItemTypePropertyViewModel(Mediator scope, IView parent, ILoadingMessageService loadingMessageService, IPropertyPaneSelectionProvider<T> selectionProvider,
        IDisplayablePropertiesProviderFactory displayablePropertiesProviderFactory,
        IPerspectiveModule currentModule,
        IAttributeDecimalDigitsProvider decimalDigitsProvider,
        DisplayablePropertiesLoader<T> displayablePropertiesLoader, DisplayablePropertySaver<T> displayablePropertySaver, PropertyControlViewModelFactory propertyControlViewModelFactory)
        : base(scope, currentModule, selectionProvider)
    {
        this.builder = new ElementGroupBuilder(decimalDigitsProvider);
        this.parent = parent;
        this.loadingMessageService = loadingMessageService;
        this.selectionProvider = selectionProvider;
        this.displayablePropertiesProviderFactory = displayablePropertiesProviderFactory;
        this.displayablePropertiesLoader = displayablePropertiesLoader;
        this.displayablePropertySaver = displayablePropertySaver;
        this.propertyControlViewModelFactory = propertyControlViewModelFactory;

        // These handlers are only attached here and never detached in this class, so the selection
        // provider keeps this view model alive as long as it lives.
        this.selectionProvider.BeforeEdit += this.BeforeEditAsync;
        this.selectionProvider.AfterEdit += this.AfterEditAsync;
        this.selectionProvider.BeforeDelete += this.BeforeDeleteAsync;
        this.loadTask = new MonoTask<IReadOnlyCollection<T>>(this.LoadAsync);
    }

    public Type GetOwnerType() => this.GetType();

    protected override async Task UpdateAsync(IReadOnlyCollection<T> currentSelection, CancellationToken cancellationToken = default)
    {
        // An empty selection clears the editor and skips the loading overlay entirely instead of
        // starting a load with nothing to show.
        if (currentSelection.Empty())
        {
            this.SetPropertyViewModel(null);
            this.RefreshUi([]);
            return;
        }

        await this.loadTask.RunAsync(currentSelection, cancellationToken);
    }

    /// <summary>
    /// Gets all property definitions for the selected properties providers.
    /// Loads the property definitions for each provider.
    /// </summary>
    /// <param name="selectedItems">All selected items.</param>
    /// <param name="propertyProvidersInSelection">All property providers for the selection.</param>
    /// <param name="providersAndGroups">The providers and their groups.</param>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns>Either an empty list or a collection of property definitions.</returns>
    private static async Task<IReadOnlyCollection<IDisplayablePropertyDefinition>> GetPropertyDefinitionsAsync(IReadOnlyCollection<T> selectedItems,
        IReadOnlyCollection<IDisplayablePropertiesProvider> propertyProvidersInSelection, IDictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> providersAndGroups, CancellationToken cancellationToken)
    {
        // When the selection yields no providers, definitions come from the static loader with an
        // always-true filter, and a selection of two or more items is passed as a multi-item
        // request.
        if (propertyProvidersInSelection.Empty())
        {
            /* Load all property definitions from all providers. */
            return await DisplayablePropertyDefinitions.GetPropertyDefinitionsAsync(propertyProvidersInSelection, _ => true, selectedItems.Count is > 1, cancellationToken);
        }

        /* Get all common groups from group collections and all common definitions. */
        var propertyDefinitions = PropertyDefinitionFiltering.ComputeIntersection(providersAndGroups);

        // Value options of the intersected definitions are refreshed for the current selection, so
        // choice lists reflect the selected items rather than the whole table.
        foreach (var refreshValueOptions in propertyDefinitions.OfType<IRefreshValueOptions>())
        {
            refreshValueOptions.RefreshValueOptions(selectedItems, refreshForAll: false);
        }

        return propertyDefinitions;
    }

    /// <summary>
    /// Fetches group collections in parallel for all providers.
    /// </summary>
    /// <param name="providers">The property providers.</param>
    /// <param name="cancellationToken">A token to cancel the operation.</param>
    /// <returns>A dictionary from provider to group collection.</returns>
    private static Dictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> FetchGroupCollectionsInParallel(IReadOnlyCollection<IDisplayablePropertiesProvider> providers, CancellationToken cancellationToken)
    {
        // Results go into a preallocated array indexed by position, so the parallel workers never
        // write to a shared dictionary; the dictionary is built afterwards on one thread.
        var providerArray = providers.ToArray();
        var groupCollections = new IDisplayablePropertiesGroupCollection[providerArray.Length];

        /* Fetch group collections in parallel. */
        Parallel.For(0, providerArray.Length, i =>
        {
            // Cancellation is checked per provider, so a cancelled load stops before each
            // remaining fetch; Parallel.For surfaces the exception wrapped in an
            // AggregateException.
            cancellationToken.ThrowIfCancellationRequested();
            groupCollections[i] = providerArray[i].GetDisplayablePropertiesGroupCollection();
        });

        var result = new Dictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection>(providerArray.Length);
        for (var i = 0; i < providerArray.Length; i++)
        {
            result[providerArray[i]] = groupCollections[i];
        }

        return result;
    }

    private async Task LoadAsync(IReadOnlyCollection<T> currentSelection, CancellationToken cancellationToken)
    {
        // Without an explicit parent the overlay attaches to the shown property panel's view; if
        // that panel is not shown, no parent view is passed.
        var parentView = this.parent ?? this.CurrentModule.Views.GetIfShown(typeof(PropertyPanelViewModel))?.ViewModel.View;
        using var loadingMessage = this.loadingMessageService.Show(parentView);

        /* Depending on the multi edit count, we can adjust the visibility and color of the loading message. */
        loadingMessage.SetOverlayOpacity(currentSelection.Count > 10 ? 0.2 : 0);
        loadingMessage.SetTextBackground(new SolidColorBrush(Colors.Transparent));

        await this.LoadAsync(currentSelection, loadingMessage, cancellationToken);
    }

    private async Task LoadAsync(IReadOnlyCollection<T> selectedItems, ILoadingMessage loadingMessage, CancellationToken cancellationToken)
    {
        /* Fetch selected items. */
        cancellationToken.ThrowIfCancellationRequested();
        loadingMessage.SetText(Language.GetLang("LANG_GETTING_SELECTION"));
        // New, unsaved items are excluded from loading because they have nothing stored to preload
        // or reload.
        var items = selectedItems.Where(x => !x.IsNew).ToList();
        var propertyProviders = await this.ConvertItemsToPropertyProvidersAsync(items, cancellationToken);

        /* Load data and check which items stayed through preloading. */
        cancellationToken.ThrowIfCancellationRequested();
        loadingMessage.SetText(Language.GetLang("LANG_FETCHING_PROPERTIES"));
        var itemsAfterLoad = await this.displayablePropertiesLoader.PreloadAsync(items, propertyProviders, cancellationToken);

        /* Filter out not available items. */
        cancellationToken.ThrowIfCancellationRequested();
        var notAvailableItems = new List<T>();
        // Preloading can drop items; only then are the providers rebuilt from the survivors, so
        // the provider list always matches the items still available.
        if (itemsAfterLoad.Count < items.Count)
        {
            notAvailableItems.AddRange(items.Except(itemsAfterLoad));
            propertyProviders.ReplaceAll(await this.ConvertItemsToPropertyProvidersAsync(items.Where(item => !notAvailableItems.Contains(item)).ToList(), cancellationToken));
        }

        // If the per-entity reload is skipped, the preloaded items are passed on as the items
        // shown.
        var itemsThatNeedsReload = itemsAfterLoad;

        /* Reload the entity individually, so that we get the property providers with all data that is necessary for the edit panel.
         * For example, this is necessary, because BIM uses the visual name in redefinitions which is only part of the provider! */
        if (itemsAfterLoad.Any() && !MultiEdit.ShouldCutOff(selectedItems.Count))
        {
            /* Reload data and check which items stayed through preloading. */
            loadingMessage.SetText(Language.GetLang("LANG_RELOADING_ENTITY"));
            // The individual reload only runs when MultiEdit.ShouldCutOff does not cut off at the
            // selection's size, keeping large multi-selections to the preload pass alone.
            itemsThatNeedsReload = await this.displayablePropertiesLoader.LoadAsync(itemsAfterLoad, propertyProviders, cancellationToken);

            /* Filter out not available items. */
            cancellationToken.ThrowIfCancellationRequested();

            /* If there are items that disappeared because they were removed from online services, we have to update the property provider list. */
            if (itemsThatNeedsReload.Count < itemsAfterLoad.Count && typeof(T) != typeof(SubArticle))
            {
                // SubArticle items that vanish during the reload are not reported as deleted and
                // their providers stay in the list.
                notAvailableItems.AddRange(itemsAfterLoad.Except(itemsThatNeedsReload));
                propertyProviders.ReplaceAll(await this.ConvertItemsToPropertyProvidersAsync(itemsAfterLoad.Where(item => !notAvailableItems.Contains(item)).ToList(), cancellationToken));
            }
        }

        /* New items are not loaded, but still need providers so they can be edited. */
        var newItems = selectedItems.Where(x => x.IsNew).ToList();
        if (newItems.Any())
        {
            propertyProviders.AddRange(await this.ConvertItemsToPropertyProvidersAsync(newItems, cancellationToken));
        }

        /* Filter property definitions and group collections. */
        cancellationToken.ThrowIfCancellationRequested();
        loadingMessage.SetText(Language.GetLang("LANG_FILTERING_PROPERTIES"));

        IReadOnlyCollection<IDisplayablePropertyDefinition> propertyDefinitions;
        Dictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> providersAndGroups;

        /* When there is only one provider, we can avoid some unnecessary computations and memory allocations. */
        if (propertyProviders.Count is 1)
        {
            var singleProvider = propertyProviders.First();

            var groups = await Task.Run(() => singleProvider.GetDisplayablePropertiesGroupCollection(), cancellationToken);
            var singleDefinitions = groups.Definitions.AsList();
            foreach (var refreshValueOptions in singleDefinitions.OfType<IRefreshValueOptions>())
            {
                refreshValueOptions.RefreshValueOptions(selectedItems, refreshForAll: false);
            }

            providersAndGroups = new Dictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection>(1) { [singleProvider] = groups };
            propertyDefinitions = singleDefinitions;
        }
        else
        {
            // Group fetching and intersection run on the thread pool so the loading message stays
            // responsive.
            providersAndGroups = await Task.Run(() => FetchGroupCollectionsInParallel(propertyProviders, cancellationToken), cancellationToken);
            propertyDefinitions = await Task.Run(() => GetPropertyDefinitionsAsync(selectedItems, propertyProviders, providersAndGroups, cancellationToken), cancellationToken);
        }

        /* Update user interface. */
        cancellationToken.ThrowIfCancellationRequested();
        loadingMessage.SetText(Language.GetLang("LANG_UPDATING_USER_INTERFACE"));
        await this.UpdateUiAsync(selectedItems, itemsThatNeedsReload, notAvailableItems, propertyProviders, providersAndGroups, propertyDefinitions, cancellationToken);
    }

    private async Task UpdateUiAsync(IReadOnlyCollection<T> selectedItems, IList<T> items, List<T> notAvailableItems, List<IDisplayablePropertiesProvider> propertyProviders, Dictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> providersAndGroups, IReadOnlyCollection<IDisplayablePropertyDefinition> propertyDefinitions, CancellationToken cancellationToken)
    {
        await this.LoadPropertyViewModelAsync(selectedItems, propertyProviders, providersAndGroups, propertyDefinitions, cancellationToken);

        /* Check if the cancellation has been successful before, other wise active the pane and show the controls. */
        cancellationToken.ThrowIfCancellationRequested();

        /* Focus new User. */
        if (propertyProviders.Any() && items.Empty())
        {
            this.ActivatePane();
        }

        /* Notify deletion of items that are no longer available. */
        await this.NotifyDeletedItemsAsync(notAvailableItems, cancellationToken);

        /* Check if the cancellation has been successful before notifying all the dependent modules. */
        cancellationToken.ThrowIfCancellationRequested();
        this.RefreshUi(propertyProviders);
    }

    private async Task LoadPropertyViewModelAsync(IReadOnlyCollection<T> selectedItems, IList<IDisplayablePropertiesProvider> propertyProviders, IDictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> providersAndGroups, IReadOnlyCollection<IDisplayablePropertyDefinition> propertyDefinitions, CancellationToken cancellationToken)
    {
        // No providers left means nothing can be edited, so the editor is cleared; missing groups
        // or definitions instead keep the current editor untouched.
        if (propertyProviders.Empty())
        {
            this.SetPropertyViewModel(null);
            return;
        }

        if (providersAndGroups.Empty() || propertyDefinitions.Empty())
        {
            return;
        }

        cancellationToken.ThrowIfCancellationRequested();

        /* Intersect the group definitions of all providers. */
        var mergedGroups = providersAndGroups.First().Value;
        foreach (var group in providersAndGroups.Skip(1))
        {
            mergedGroups = mergedGroups.Intersect(group.Value);
        }

        var groups = this.builder.GetGroups(mergedGroups.Groups);
        cancellationToken.ThrowIfCancellationRequested();
        var isMultiEdit = propertyProviders.Count > 1;

        // An existing editor is reused when its edit mode and definitions match, avoiding
        // rebuilding all controls; only its items and value options are refreshed.
        if (this.PropertyVM is not null && this.PropertyVM.IsMultiEdit == isMultiEdit && PropertyDefinitionFiltering.DefinitionsMatch(this.PropertyVM.Definitions, propertyDefinitions))
        {
            foreach (var refreshValueOptions in this.PropertyVM.Definitions.OfType<IRefreshValueOptions>())
            {
                refreshValueOptions.RefreshValueOptions(selectedItems, refreshForAll: false);
            }

            /* No need to re-create the vm if it matches already. Just update its items. */
            await this.PropertyVM.LoadItemAsync(propertyProviders, cancellationToken);
        }
        else
        {
            var propertyControl = isMultiEdit
                ? this.propertyControlViewModelFactory.CreateForMultipleEdit(groups, propertyDefinitions)
                : this.propertyControlViewModelFactory.CreateForSingleEdit(groups, propertyDefinitions);

            this.SetPropertyViewModel(propertyControl);
            await this.PropertyVM.LoadItemAsync(propertyProviders, cancellationToken);
        }
    }

    /// <summary>
    /// Handlers are moved from the old editor to the new one so a replaced editor can no longer
    /// trigger saves or adds here.
    /// </summary>
    private void SetPropertyViewModel(PropertyControlViewModel? propertyControlViewModel)
    {
        var oldPropertyControlViewModel = this.PropertyVM;
        if (oldPropertyControlViewModel is not null)
        {
            oldPropertyControlViewModel.Saved -= this.OnSavedAsync;
            oldPropertyControlViewModel.Added -= this.OnAddedAsync;
        }

        this.PropertyVM = propertyControlViewModel;

        if (propertyControlViewModel is null)
        {
            return;
        }

        propertyControlViewModel.Saved += this.OnSavedAsync;
        propertyControlViewModel.Added += this.OnAddedAsync;
    }

    private void RefreshUi(IEnumerable<IDisplayablePropertiesProvider> newPropertyProvidersInSelection)
    {
        this.Notify(nameof(this.PropertyVM));
        this.Notify(nameof(this.View));

        // All() is true for an empty sequence, so clearing the selection also focuses an existing
        // editor.
        if (this.PropertyVM is not null && newPropertyProvidersInSelection.All(x => x.IsNew))
        {
            /* All items are new. */
            this.PropertyVM.SetFocus();
        }
    }

    /// <summary>
    /// Since we use the listview the focus shall be on the listview and not within the propertyView to set -> E.g. Pressing Entf in the listview
    /// will not delete an item even if the propertyView is visible, cause the listview has the focus.
    /// </summary>
    private void ActivatePane()
    {
        // When hosted in an explicit parent view, pane activation is left to that host.
        if (this.parent is not null)
        {
            return;
        }

        this.CurrentModule.Views.GetIfShown(typeof(PropertyPanelViewModel))?.Activate();
    }

    private async Task NotifyDeletedItemsAsync(IEnumerable<T> deletedItems, CancellationToken cancellationToken)
    {
        foreach (var item in deletedItems)
        {
            cancellationToken.ThrowIfCancellationRequested();
            await this.Scope.For<T>().Delete.NotifyAsync(item, cancellationToken);
        }
    }

    /// <summary>If a user is added the User is inserted in the database and loaded. Afterwards the user is added to the UI</summary>
    private async Task OnAddedAsync(PropertyControlViewModelSaveEventArgs args, CancellationToken cancellationToken)
    {
        var items = this.ConvertPropertyProvidersToItems(args.Items);
        // The add operation is opened before saving; if saving fails, the items are flagged new
        // again so a later attempt treats them as unsaved inserts, and the add is never completed.
        using var add = await this.Scope.For<T>().Add.BeginAsync(items, cancellationToken);
        if (!await this.displayablePropertySaver.SaveAsync(args.Items, cancellationToken))
        {
            args.Cancel = true;
            foreach (var item in items)
            {
                item.IsNew = true;
            }

            return;
        }

        await add.CompleteAsync(items, cancellationToken);
        // After a successful add, focus and selection move to the new items so the panel shows
        // them as stored records.
        await this.Scope.Focus.SetAsync(typeof(T), this, cancellationToken);
        await this.Scope.For<T>().Selection.SetAsync(items, this, cancellationToken);
    }

    /// <summary>If all modifications on the property are saved, this method loads the item again and updates the user.
    /// The Property is updated because of the change in the UI caused by the database update.</summary>
    private async Task OnSavedAsync(PropertyControlViewModelSaveEventArgs args, CancellationToken cancellationToken)
    {
        var items = this.ConvertPropertyProvidersToItems(args.Items);
        using var edit = await this.Scope.For<T>().Edit.BeginAsync(items, this.selectionProvider, cancellationToken);
        if (!await this.displayablePropertySaver.SaveAsync(args.Items, cancellationToken))
        {
            // A failed save reloads the items so the editor discards unsaved values and shows
            // stored state again.
            await this.UpdateAsync(items, cancellationToken);
            args.Cancel = true;
            return;
        }

        await edit.CompleteAsync(items, cancellationToken);
    }

    private async Task BeforeEditAsync(IReadOnlyCollection<T> items, OperationInfo info, CancellationToken cancellationToken)
    {
        if (this.PropertyVM is null)
        {
            return;
        }

        var matches = this.ConvertPropertyProvidersToItems(this.PropertyVM.Items).Intersect(items).ToList();
        if (matches.Empty())
        {
            return;
        }

        // Any answer other than Yes or No, including one not listed, cancels the outside edit so
        // pending changes are never lost silently.
        switch (this.PropertyVM.AskToSaveOrCancel())
        {
            case AskResult.Cancel:
                info.Cancel = true;
                break;

            case AskResult.Yes:
                if (!await this.PropertyVM.SaveAsync(cancellationToken))
                {
                    info.Cancel = true;
                    break;
                }

                // After saving, the matching items are reloaded so the editor shows the stored
                // values before the outside edit proceeds.
                await this.UpdateAsync(matches, cancellationToken);
                break;

            case AskResult.No:
                await this.PropertyVM.ResetCommand.ExecuteAsync(null, cancellationToken);
                break;

            default:
                info.Cancel = true;
                break;
        }
    }

    private async Task AfterEditAsync(IEnumerable<T> items, CancellationToken cancellationToken)
    {
        if (this.PropertyVM is null)
        {
            return;
        }

        var matches = this.ConvertPropertyProvidersToItems(this.PropertyVM.Items).Intersect(items).ToList();
        if (matches.Empty())
        {
            return;
        }

        // The save prompt is skipped while this editor is itself saving, since the edit then comes
        // from its own save.
        if (!this.PropertyVM.IsSaving)
        {
            await this.PropertyVM.AskToSaveAsync(cancellationToken);
        }

        await this.UpdateAsync(matches, cancellationToken);
    }
    
    private async Task BeforeDeleteAsync(IReadOnlyCollection<T> items, OperationInfo operationInfo, CancellationToken cancellationToken)
    {
        // Pending changes on items about to be deleted are discarded without asking, as they could
        // not be saved anyway.
        if (this.PropertyVM is null || !this.PropertyVM.HasChanges)
        {
            return;
        }

        if (this.ConvertPropertyProvidersToItems(this.PropertyVM.Items).Any(item => items.Contains(item)))
        {
            await this.PropertyVM.ResetCommand.ExecuteAsync(null, cancellationToken);
        }
    }

    private List<T> ConvertPropertyProvidersToItems(IEnumerable<IDisplayablePropertiesProvider> propertiesProviders)
    {
        if (!this.isDisplayablePropertiesProvider)
        {
            // Providers produced by the factory are unwrapped back to their items; this cast
            // assumes every provider is that wrapper type.
            return propertiesProviders.Cast<DbParametricItemDisplayablePropertiesProvider<T>>().Select(y => y.Item).ToList();
        }

        return propertiesProviders.Cast<T>().ToList();
    }

    private Task<List<IDisplayablePropertiesProvider>> ConvertItemsToPropertyProvidersAsync(IReadOnlyCollection<T> items, CancellationToken cancellationToken)
    {
        /* Use Task.Run to avoid blocking the UI thread, but run it in a thread pool thread. */
        return Task.Run(() =>
        {
            if (this.isDisplayablePropertiesProvider)
            {
                return items.Cast<IDisplayablePropertiesProvider>().ToList();
            }

            /* Use parallel processing for large collections */
            var propertyProviders = items.Count > 50
                ? items.AsParallel()
                    .WithCancellation(cancellationToken)
                    .WithDegreeOfParallelism(Environment.ProcessorCount)
                    .Select(item => this.displayablePropertiesProviderFactory.GetFor(item))
                    .Where(provider => provider is not null)
                  : items.Select(item => this.displayablePropertiesProviderFactory.GetFor(item))
                    .Where(provider => provider is not null);

            /* This ToList evaluates the linq expression. */
            var resultList = propertyProviders.ToList();
            // Providers with custom multi-select behavior are switched into that mode only when
            // more than one item is selected.
            if (items.HasMultiple())
            {
                foreach (var customProvider in resultList.OfType<ICustomMultiSelectBehaviorDisplayablePropertiesProvider>())
                {
                    customProvider.SetIsMultiSelectMode();
                }
            }

            return resultList;
        }, cancellationToken);
    }
}
