/*
 * Opens a modal import dialog for systems and components after checking that the project has both
 * a system and an item classification type that gives numbers. From those two types it builds the
 * component loader, two classification caches, two selectors, the systems manager and a cache of
 * existing systems. These objects are handed to MidafenImportViewModel, partly directly and partly
 * through a factory lambda for SystemAndComponentBuilder, so the view model and every builder work
 * on the same instances. The view model then becomes the DataContext of the inner view of a window
 * owned by the main window.
 */
#nullable enable
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Desktop.Common;
using Ifc.Base;
using Integration.IFCImport.Systems;
using Integration.IFCImport.Systems.ClassificationSuggestions;
using Integration.IFCImport.Systems.DialogService;
using Integration.IFCImport.Systems.ImportConfiguration.Domain;
using Integration.IFCImport.Systems.Model;
using Integration.IFCImport.Systems.ViewModel;
using Domain;
using Languages;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Frontend.WPF.Dialogs;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;
using Integration.Ifc;
using Microsoft.Extensions.Logging;

namespace Galtenix.Client.Bim;

public class MidafenImportViewModelWrapper(
    Mediator scope,
    ISqlExecuter writeExecuter,
    IProject project,
    IItemCache itemCache,
    IDbPreferenceService dbPreferenceService,
    Func<IIfcObjectStore> store,
    IItemPropertyMapperFactory itemPropertyMapperFactory,
    IFrontendExternalDataSourceRegistry dataSourceRegistry,
    IDbItemBuilder<TdbIfcImportConfiguration> configurationBuilder,
    IDbItemBuilder<ClassificationEntry> classificationEntryBuilder,
    IDbItemBuilder<Article> articleBuilder,
    IDbItemPersisterFactory persisterFactory,
    ILegacyDialog legacyDialog,
    OccurrenceMapper occurrenceMapper,
    OccurrenceMapperBuilder occurrenceMapperBuilder,
    SystemMapperBuilder systemMapperBuilder,
    IIfcErrorDialogService errorDialogService,
    IUserPermission forUserPermission) : IMidafenImportViewModelWrapper
{
    public void ShowAsDialog()
    {
        // Both lookups require number-giving item classifications and differ only in
        // IsSystemClassification. If several types match, FirstOrDefault takes the first in cache
        // order.
        var classificationTypeSystem = itemCache.Items<ClassificationType>().FirstOrDefault(t =>
            t.IsSystemClassification && t.IsNumberGiving && t.IsItemClassification);
        var classificationTypeItem = itemCache.Items<ClassificationType>().FirstOrDefault(t =>
            !t.IsSystemClassification && t.IsNumberGiving && t.IsItemClassification);

        // Everything built below depends on both types, so if either is missing the user gets a
        // message and no dialog opens.
        if (classificationTypeItem == null || classificationTypeSystem == null)
        {
            MessageBox.Show(Language.GetLang("LANG_MISSING_ARTICLE_AND_SYSTEM_CLASSIFICATION_IN_PROJECT"),
                Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return;
        }

        // This one loader is shared by systemManager and every SystemAndComponentBuilder created
        // later.
        var componentLoader =
            new ImportComponentLoader(classificationTypeItem, writeExecuter, occurrenceMapper, occurrenceMapperBuilder, itemPropertyMapperFactory);
        // There is one cache per classification type. Both caches share the same entry and article
        // builders.
        var componentClassificationCache =
            new ClassificationEntryCacheManager(classificationTypeItem, classificationEntryBuilder, articleBuilder);
        // The selection dialog opens only when the selector invokes this lambda, not here.
        var componentClassificationSelector = new ClassificationSelector(() => legacyDialog.SelectClassification(classificationTypeItem));
        var systemClassificationCache = new ClassificationEntryCacheManager(classificationTypeSystem,
            classificationEntryBuilder, articleBuilder);
        var systemManager = new ImportSystemsManager(systemClassificationCache, componentLoader,
            systemMapperBuilder, project, itemPropertyMapperFactory.Get<Domain.System>(), persisterFactory.Get<Domain.System>());
        var systemClassificationSelector = new ClassificationSelector(() => legacyDialog.SelectClassification(classificationTypeSystem));
        var existingSystemsCacheManager =
            new ExistingSystemCacheManager(classificationTypeSystem, systemMapperBuilder, itemPropertyMapperFactory.Get<Domain.System>());
        var systemClassificationsFromComponentClassificationsService =
            new SystemClassificationsFromComponentClassificationsServiceTfm();
        // The lambda creates a new SystemAndComponentBuilder on each call and reads the TBD
        // classification code from preferences at that moment. systemManager,
        // systemClassificationCache and systemClassificationSelector go to both the view model and
        // the builders, so their state is shared.
        var viewModel = new MidafenImportViewModel(forUserPermission, writeExecuter, store, 
            () => new SystemAndComponentBuilder(dbPreferenceService.GetTbdClassificationCode(),
        componentClassificationSelector, componentLoader, componentClassificationCache,
        systemManager, systemClassificationSelector, existingSystemsCacheManager, systemClassificationCache, 
        systemClassificationsFromComponentClassificationsService, forUserPermission), classificationTypeSystem, classificationTypeItem, systemManager,
        systemClassificationCache, systemClassificationSelector, scope, itemPropertyMapperFactory.Get<Article>(), dataSourceRegistry, configurationBuilder, 
        errorDialogService, persisterFactory);
        var parent = GaltenixClient.Current.MainWindow;
        var dialog = new Integration.IFCImport.Systems.View.MainWindow(parent);

        var dialogViewModel = new MainWindowViewModel(dialog, new Integration.IFCImport.Systems.View.MidafenImportView());
        dialogViewModel.InnerDialogView.DataContext = viewModel;

        // Escape closes the window without going through the view model.
        dialog.InputBindings.Add(new KeyBinding(new DelegateCommand(() =>
        {
            dialog.Close();
        }), new KeyGesture(Key.Escape)));
        
        // The call is modal, so this method returns only after the dialog has closed.
        DialogHelper.ShowModal(dialog, GaltenixClient.Current.MainWindow, true);
    }
}
