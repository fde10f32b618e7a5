/*
 * The IFC-specific model for the room import dialog, plugged into the shared ImportRoomsViewModel
 * flow. The constructor passes the current room IFC configuration to the base class, resolves the
 * room handler from the current external data source, and creates a sync manager for that
 * configuration and source. ImportRooms runs a RoomImporter inside one SQL transaction: it rolls
 * back on a reported failure or an exception, and reports counts only after commit.
 * GetMissingRooms matches the project's database rooms against IFC spaces and returns the
 * external-only side. ChangeConfiguration opens the IFC room configuration dialog, reloads the
 * configurations and hands the new one back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Ifc.AttributeConfigurations;
using Desktop.Rooms.ImportRooms.Model;
using Desktop.Rooms.ImportRooms.ViewModel;
using Domain;
using Domain.Services.Rooms;
using Frontend.Integration.ExternalDataSources;
using Frontend.Integration.ExternalDataSources.Bim360.Rooms;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Integration.Ifc.Room;
using Integration.IfcViewer;
using Languages;

namespace Desktop.Ifc.Dialogs
{
    public class ImportRoomsFromIfcViewModel : ImportRoomsViewModel
    {
        private readonly IProject project;

        private readonly ISqlConnection sqlConnection;

        private readonly IDbItemPersister<Room> roomPersister;

        private readonly IDbItemPersister<RoomLevel> levelPersister;

        private readonly IDbPreferenceService preferenceService;

        private readonly DbItemBuilder<Room> roomBuilder;

        private readonly IExternalDataSourceRegistry dataSourceRegistry;

        private readonly IExternalObjectHandler<Room,IExternalRoom> ifcHandler;

        private readonly IfcSyncManager<IExternalRoom,Room> syncManager;
        /// <summary>
        /// Lazy, so the configuration dialog service is only resolved when ChangeConfiguration
        /// actually runs.
        /// </summary>
        private readonly Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog;
        private readonly IRoomIfcConfigurationManager configProvider;

        public ImportRoomsFromIfcViewModel(
            IProject project,
            ISqlConnection sqlConnection,
            IDbItemPersister<Room> roomPersister,
            IDbItemPersister<RoomLevel> levelPersister,
            IDbPreferenceService preferenceService,
            DbItemBuilder<Room> roomBuilder,
            IExternalDataSourceRegistry dataSourceRegistry,
            ISyncManagerFactory<IfcSyncManager<IExternalRoom,Room>,Room,IExternalRoom> syncManagerFactory,
            Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog,
            IRoomIfcConfigurationManager configProvider)
            : base(configProvider.GetConfiguration())
        {
            this.project = project;
            this.sqlConnection = sqlConnection;
            this.roomPersister = roomPersister;
            this.levelPersister = levelPersister;
            this.preferenceService = preferenceService;
            this.roomBuilder = roomBuilder;
            this.dataSourceRegistry = dataSourceRegistry;
            this.openConfigurationDialog = openConfigurationDialog;
            this.configProvider = configProvider;
            // The data source is read once here, so the handler and the sync manager stay bound to
            // the source that was current at construction. AttributeConfiguration has already been
            // set by the base constructor at this point.
            IExternalDataSource externalSource = dataSourceRegistry.GetCurrent();
            ifcHandler = externalSource.GetObjectHandler<Room,IExternalRoom>();
            syncManager = syncManagerFactory.Create(AttributeConfiguration, externalSource.Name);
        }

        public override string SpatialItemName => Language.GetLang("LANG_IFC_SPACES");

        public override bool IsShownFilterOptions => false;

        protected override void ImportRooms(IEnumerable<ImportedRoomLevelViewModel> levelsToBeImported, Action<int, int> onNextStep, Func<bool> onContinueCheck, Action<string> onImportFailed, Action<int, int> onImportSucceeded)
        {
            DbItemBuilder<Room> getItemBuilder = roomBuilder;
            // This is a database preference that defaults to false when unset, and it is handed to
            // the importer as is.
            bool disableEditRoomNames = preferenceService.GetPreference("disable-edit-roomnames", false);
            // The caller's progress and continuation callbacks are forwarded, so the importer
            // reports steps and checks whether to continue through them.
            var roomImporter = new RoomImporter(new CreateRoomLevelInDbHelper(project, levelPersister), syncManager, AttributeConfiguration, roomPersister, getItemBuilder, disableEditRoomNames)
            {
                OnNextStep = onNextStep,
                Continue = onContinueCheck
            };
            // Only one outcome reaches Commit: ImportRooms returning true without throwing. Both
            // other paths roll back first.
            var transaction = sqlConnection.BeginTransaction();
            try
            {
                // A false result carries a message; the transaction is rolled back before the
                // caller sees it, and the early return skips Commit and the success callback.
                if (!roomImporter.ImportRooms(levelsToBeImported, out string message))
                {
                    transaction.Rollback();
                    onImportFailed.Invoke(message);
                    return;
                }
            }
            catch (Exception)
            {
                // Rolls back and then rethrows with the original stack, so the caller still sees
                // the failure.
                transaction.Rollback();
                throw;
            }
            transaction.Commit();
            // Counts are read only after a successful commit, so onImportSucceeded never reports
            // work that was rolled back.
            var importedRoomsCount = roomImporter.ImportedRoomsCount;
            var importedLevelsCount = roomImporter.ImportedLevelsCount;
            onImportSucceeded.Invoke(importedRoomsCount, importedLevelsCount);
        }

        protected override IEnumerable<ISpatialExternalItem> GetMissingRooms()
        {
            // Loads every room of the current project with all database attributes in the active
            // configuration, so the matcher has the mapped values it compares.
            IEnumerable<Room> dbRooms = roomBuilder.GetItems(
                AttributeConfiguration.AllGaltenixDbAttributes.OfType<DbAttributeDefinition>().ToList(),
                RoomFilters.FilterByProject(project.Id));
            // Of the match result, only the external items without a database counterpart are
            // returned as missing rooms.
            var match = ifcHandler.GetMatchResult(dbRooms);
            return match.AllOnlyExternalApplication;
        }

        protected override IAttributeConfiguration ChangeConfiguration()
        {
            // Once the configuration dialog call returns, the configurations are reloaded.
            // Connection-changed is then fired on the IFC source; the cast yields null for a
            // non-IFC source, and the event is skipped.
            openConfigurationDialog.Value.OpenIfcConfiguration(IfcConfigurationType.Room);
            configProvider.ReloadConfigurations();
            (dataSourceRegistry.GetCurrent() as IIfcDataSource)?.FireConnectionChanged();
            // Returns the freshly reloaded configuration, not the one captured at construction.
            return configProvider.GetConfiguration();
        }
    }
}
