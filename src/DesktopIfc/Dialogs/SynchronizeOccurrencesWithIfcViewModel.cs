/*
 * Drives the occurrence-to-IFC synchronization dialog. The constructor takes the IFC occurrence
 * handler and its attribute configuration from the current data source, builds a sync manager,
 * derives filter options from the current selections in the mediator scope, and restores the two
 * direction flags from user preferences, limited by permissions. On OK, Execute loads the
 * occurrences for the chosen filter, matches them to IFC elements and syncs each linked pair with
 * progress updates. It then saves the direction choices and closes with DialogResult true. The
 * command reads Match after the dialog, so Execute must set it before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Ifc.Dialogs;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration.ExternalDataSources;
using Frontend.WPF.Services;
using Frontend.WPF.Utils;
using Infrastructure;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Integration.Ifc;
using Languages;

namespace Desktop.Ifc.Dialogs
{
    public class SynchronizeOccurrencesWithIfcViewModel : SynchronizeWithIfcViewModel
    {
        /// <summary>
        /// These preference keys are written per user and project after a sync and read back on the
        /// next construction; both default to true.
        /// </summary>
        private const string UpdateModelKey = "ifc-occsync-update-model";
        private const string UpdateDbKey = "ifc-occsync-update-db";

        private readonly IExternalObjectHandler<Occurrence,IExternalOccurrence> ifcHandler;
        private readonly IfcSyncManager<IExternalOccurrence,Occurrence> syncManager;
        private readonly IDbItemBuilder<Occurrence> reader;

        /// <summary>
        /// The configured database attributes, used both when reloading selected occurrences and
        /// when loading filtered ones, so the sync sees the mapped values.
        /// </summary>
        private readonly ReadOnlyList<DbAttributeDefinition> attributes;
        private readonly IUserPreferenceService preference;
        private readonly IUserPermission userPermission;
        private readonly Mediator scope;
        private readonly IMessageBoxService messageBoxService;

        public SynchronizeOccurrencesWithIfcViewModel(
            Mediator scope, 
            IMessageBoxService messageBoxService,
            IExternalDataSourceRegistry externalDataSourceProvider, 
            IDbItemBuilder<Occurrence> reader, 
            IUserPreferenceService preference,
            IUserPermission userPermission,
            ISyncManagerFactory<IfcSyncManager<IExternalOccurrence,Occurrence>,Occurrence,IExternalOccurrence> syncManagerFactory)
            : base(new SynchronizeWithIfcView())
        {
            IExternalDataSource externalSource = externalDataSourceProvider.GetCurrent();
            ifcHandler = externalSource.GetObjectHandler<Occurrence,IExternalOccurrence>();

            this.scope = scope;
            this.messageBoxService = messageBoxService;

            this.reader = reader;
            this.preference = preference;
            this.userPermission = userPermission;
            var configuration = ifcHandler.AttributeConfiguration;
            ConfigName = Language.GetLang("LANG_USING_CONFIGURATION") + " " + configuration.Name;
            attributes = configuration.AllGaltenixDbAttributes.OfType<DbAttributeDefinition>().AsReadOnly();

            this.syncManager = syncManagerFactory.Create(configuration, externalSource.Name);
            SetupOptions();
            // Must run after SetupOptions. Permission wins over the stored preference: if the
            // stored value is true but the user lacks limited equipment rights, UpdateGaltenix is
            // false, and CanOk then depends on UpdateModel alone.
            UpdateGaltenix = CanUpdateGaltenix && preference.GetPreferenceBool(UpdateDbKey, true);
            UpdateModel = CanUpdateModel && preference.GetPreferenceBool(UpdateModelKey, true);
        }

        public bool CanUpdateGaltenix => userPermission.EquipmentRights.HasLimitedPermission();
        /// <summary>
        /// Model updates are not gated by any permission here, so a stored true preference is
        /// always applied.
        /// </summary>
        public bool CanUpdateModel => true;
        public FilterOption SelectedFilter { get; set; }
        public List<FilterOption> Filters { get; set; }
        public List<int> SelectedRoomIds { get; set; }
        public int SelectedRoomLevelId { get; set; }
        /// <summary>
        /// Replaced on each Execute; the command uses Linked from it to choose which items to
        /// announce as edited.
        /// </summary>
        public ISyncMatchResult<IExternalOccurrence, Occurrence> Match { get; set; }

        protected override void Execute()
        {
            IEnumerable<Occurrence> occurrences = GetOccurrences();
            Match = ifcHandler.GetMatchResult(occurrences);
            // One step per linked pair, taken before each sync. With 4 pairs the bar shows 25, 50,
            // 75 and 100 as each pair starts.
            StartProgress(Match.Linked.Count);

            // An exception stops the loop at the failing pair, and pairs already synced stay
            // synced. After a caught error, the preferences are still saved and the dialog still
            // closes with DialogResult true.
            try
            {
                foreach(ILinkedItem<IExternalOccurrence, Occurrence> item in Match.Linked)
                {
                    Step();
                    syncManager.SyncItemData(item.GaltenixItem, item.ExternalElement, item.ExternalElements, UpdateGaltenix, UpdateModel);
                }
            }
            catch(GaltenixException e)
            {
                messageBoxService.Error(e.Message);
            }
            catch(Exception e) when (e is IUserFriendlyException userFriendly)
            {
                messageBoxService.Error(userFriendly.UserMessage);
            }

            // The direction choices are stored only after a sync attempt, so cancelling the dialog
            // leaves the previous preferences untouched.
            preference.SetUserProjectPreferenceValue(UpdateModelKey, UpdateModel);
            preference.SetUserProjectPreferenceValue(UpdateDbKey, UpdateGaltenix);

            DialogResult = true;
            Close();
        }

        private IEnumerable<Occurrence> GetOccurrences()
        {
            // SelectedFilter is null only when Filters was empty. An empty result gives a match
            // with no linked pairs.
            if(SelectedFilter == null)
            {
                return Enumerable.Empty<Occurrence>();
            }

            switch(SelectedFilter.SyncType)
            {
                case FilterType.SelectedOccurrences:
                    IReadOnlyList<Occurrence> selectedOccurrences = scope.For<Occurrence>().Selection.Get();
                    // Reloads the selected occurrences from the database with the configured
                    // attributes, rather than using the in-memory selection objects.
                    return reader.Reload(selectedOccurrences, attributes, null);
                case FilterType.SelectedSystems:
                    IReadOnlyList<Domain.System> selectedSystems = scope.For<Domain.System>().Selection.Get();
                    return reader.GetItems(SystemOccurrencesFilters.OccurrencesInSystems(selectedSystems), attributes);
                case FilterType.SelectedSystemComponents:
                    // Keeps only the system components in the occurrence selection; the filter
                    // then loads the occurrences belonging to them.
                    IEnumerable<Occurrence> selectedSystemComponents = scope.For<Occurrence>().Selection.Get().Where(c => c.IsSystemComponent);
                    return reader.GetItems(SystemOccurrencesFilters.OccurrencesForSystemComponent(selectedSystemComponents), attributes);
                case FilterType.SelectedArticles:
                    IReadOnlyList<Article> selectedArticles = scope.For<Article>().Selection.Get();
                    return reader.GetItems(OccurrenceFilters.GetForArticles(selectedArticles), attributes);
            }
            // Only reached for an enum value not handled above.
            return new List<Occurrence>();
        }

        /// <summary>
        /// The order of the Add calls matters, because LastOrDefault selects the last option added.
        /// Occurrence-based options win over systems, and systems win over articles. For example,
        /// with articles and occurrences selected, Filters is [Articles, Occurrences] and
        /// Occurrences is preselected.
        /// </summary>
        private void SetupOptions()
        {
            Filters = new List<FilterOption>();
            if (scope.For<Article>().Selection.Get().Any())
            {
                Filters.Add(new FilterOption(FilterType.SelectedArticles));
            }
            if (scope.For<Domain.System>().Selection.Get().Any())
            {
                Filters.Add(new FilterOption(FilterType.SelectedSystems));
            }
            if (scope.For<Occurrence>().Selection.Get().Any())
            {
                // If any selected occurrence is a system component, only the system-component
                // option is offered, and the plain occurrence option is left out.
                if (scope.For<Occurrence>().Selection.Get().Any(o => o.IsSystemComponent))
                {
                    Filters.Add(new FilterOption(FilterType.SelectedSystemComponents));
                }
                else
                {
                    Filters.Add(new FilterOption(FilterType.SelectedOccurrences));
                }
            }

            SelectedFilter = Filters.LastOrDefault();
        }
    }
}
