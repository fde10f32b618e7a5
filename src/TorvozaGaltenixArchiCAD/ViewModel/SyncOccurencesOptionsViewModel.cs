/*
 * Supplies the ArchiCAD-specific parts of an options panel for synchronizing occurrences: which
 * options are offered, the registry keys that store them, and three attribute configurations
 * (room–zone, item–object and occurrence–object). Each Initialize…Config override reads the
 * current project's configurations through a read builder and drops those with an applicable-to
 * limitation. It then takes the first of the last-used-or-default set and throws if that one is
 * invalid. Each Select…Command builds a write builder over the same project and attribute manager,
 * lists the valid configurations, and opens a modal editor dialog. After the dialog returns, the
 * command stores the editor's selection in the matching Selected…Config property. The injected
 * attribute managers and mapper factory serve both paths.
 */
using System.Windows.Input;
using Frontend.Infrastructure.Registry;
using Frontend.WPF.ViewModel;
using AddIns.UI.Commands;
using Frontend.Infrastructure;
using System.Linq;
using Domain.Services;
using Frontend.Infrastructure.Commands;
using AddIns.UI;
using Torvoza.Galtenix.ArchiCAD.Classes;
using Frontend.Infrastructure.DI;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using Torvoza.Galtenix.Addins.Syncing;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ORM;
using Frontend.Integration.AttributeConfiguration;
using Frontend.Integration.ArchiCAD;
using Frontend.Infrastructure.GeometryConversion;
using Frontend.Integration.Units.Conversion;
using static Frontend.Infrastructure.Registry.Registry;

namespace Torvoza.Galtenix.ArchiCAD.ViewModel
{
    public class SyncOccurencesOptionsViewModel : OptionsViewModelBase
    {
        /// <summary>
        /// The three attribute managers are each paired with one configuration kind, both when
        /// reading the initial configuration and when opening the editor.
        /// </summary>
        private readonly AcExternalRoomAttributeManager roomAttributeManager;
        private readonly AcExternalArticleAttributeManager articleAttributeManager;
        private readonly AcExternalInstanceAttributeManager instanceAttributeManager;
        /// <summary>
        /// Lazy, so the editor factory is only resolved when a select command first reads Value;
        /// building the options panel alone never creates it.
        /// </summary>
        private readonly System.Lazy<IAttributeConfigurationEditViewModelFactory> configurationEditorViewModelFactory;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;

        /// <summary>
        /// The toggle callback, owner and user go to the base class; OwnerViewModel is later used
        /// as the parent of every editor dialog opened here.
        /// </summary>
        public SyncOccurencesOptionsViewModel(AcExternalRoomAttributeManager roomAttributeManager, AcExternalArticleAttributeManager articleAttributeManager, AcExternalInstanceAttributeManager instanceAttributeManager, System.Action<object> onToggleOptions, System.Lazy<IAttributeConfigurationEditViewModelFactory> configurationEditorViewModelFactory, Domain.IUser user, IItemPropertyMapperFactory itemPropertyMapperFactory, ViewModelBase ownerViewModel) : base(onToggleOptions, ownerViewModel, user)
        {
            this.roomAttributeManager = roomAttributeManager;
            this.articleAttributeManager = articleAttributeManager;
            this.instanceAttributeManager = instanceAttributeManager;
            this.configurationEditorViewModelFactory = configurationEditorViewModelFactory;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
        }

        public override OptionMask AvailableOptions
        {
            get
            {
                // Clearing two flags from All hides those two options for this panel, while every
                // other flag in OptionMask stays available.
                return OptionMask.All & ~OptionMask.SetArchiCADSurfacesToMainArticleCategories & ~OptionMask.RelinkAlreadyLinkedArticles;
            }
        }

        private DelegateCommand selectUniqueRoomAttributeConfigurationCommand;
        public override DelegateCommand SelectUniqueRoomAttributeConfigurationCommand
        {
            get
            {
                // The ?? assignment creates the command on first read and returns the same
                // instance afterwards, so bindings share one command object.
                return selectUniqueRoomAttributeConfigurationCommand ?? (selectUniqueRoomAttributeConfigurationCommand = new ExternalDelegateCommand(o =>
                {
                    // A fresh write builder is made per execution from
                    // ProjectBase.CurrentInstance, so the editor always reflects the project that
                    // is current when the command runs.
                    var roomAttributeConfigurationBuilderWrite = RoomAttributeConfigurationBuilder.GetBuilderWrite(ProjectBase.CurrentInstance, itemPropertyMapperFactory);
                    var availableConfigurations = roomAttributeConfigurationBuilderWrite.AllValidConfigurations(roomAttributeManager).OfType<Integration.Concepts.Configurations.AttributeConfiguration>();

                    // Selected zones affect only the warning: when none are selected, the editor
                    // gets a message that zone properties are not shown; otherwise the last
                    // argument is null.
                    bool containsZones = Container.Instance.Get<ICanGetSelectedZones>().GetSelectedZones().Any();
                    var galtenixAttributeManager = roomAttributeConfigurationBuilderWrite.GaltenixAttributeManager;
                    // The title string is passed as a literal, while the ArchiCAD label and the
                    // optional warning come from Language lookups.
                    var viewModel = configurationEditorViewModelFactory.Value.Create(availableConfigurations, string.Empty, roomAttributeConfigurationBuilderWrite, roomAttributeManager, galtenixAttributeManager, "Room <-> Zone configuration", false, Language.GetLang("LANG_ARCHICAD"), null, null, null,
                        containsZones ? null : Language.GetLang("LANG_WARNING_ZONE_PROPERTIES_NOT_SHOWN"));
                    Frontend.WPF.Dialogs.DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this.OwnerViewModel, viewModel);
                    // This runs once the modal ShowDialog call returns, and assigns whatever
                    // configuration the editor holds at that moment.
                    this.SelectedRoomConfig = viewModel.SelectedAttributeConfiguration.Configuration;
                }));
            }
        }

        private DelegateCommand selectArticleAttributeConfigurationCommand;
        public override DelegateCommand SelectArticleAttributeConfigurationCommand
        {
            get
            {
                return selectArticleAttributeConfigurationCommand ?? (selectArticleAttributeConfigurationCommand = new ExternalDelegateCommand(o =>
                {
                    // Unlike the room and occurrence paths, the article path builds its own
                    // definition manager; the same instance feeds the builder and is passed to the
                    // editor in the slot where the other paths pass the builder's
                    // GaltenixAttributeManager.
                    var articleConfigurationAttributeDefinitionManager = new ArticleConfigurationAttributeDefinitionManager(new ArticleConfigurationAttributeTranslator(), itemPropertyMapperFactory.Get<Domain.Article>());
                    var articleAttributeConfigurationBuilderWrite = ObjectAttributeConfigurationBuilder.GetBuilderWrite(ProjectBase.CurrentInstance, articleConfigurationAttributeDefinitionManager);
                    var availableConfigurations = articleAttributeConfigurationBuilderWrite.AllValidConfigurations(articleAttributeManager).OfType<Integration.Concepts.Configurations.AttributeConfiguration>();

                    // The object lookup uses the key definition of the currently selected article
                    // configuration; when there is no selection or no key, it falls back to an
                    // empty string.
                    bool containsObjects = Container.Instance.Get<ICanGetObjects>().GetObjects(GetObjectsOption.Selected, SelectedArticleConfig?.ExternalAttributeKeyDefinition?.StringId ?? string.Empty).Any();
                    var viewModel = configurationEditorViewModelFactory.Value.Create(availableConfigurations, string.Empty, articleAttributeConfigurationBuilderWrite, articleAttributeManager, articleConfigurationAttributeDefinitionManager, "Item <-> Object configuration", false, Language.GetLang("LANG_ARCHICAD"), null, null, null,
                        containsObjects ? null : Language.GetLang("LANG_WARNING_OBJECT_PROPERTIES_NOT_SHOWN"));
                    Frontend.WPF.Dialogs.DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this.OwnerViewModel, viewModel);
                    this.SelectedArticleConfig = viewModel.SelectedAttributeConfiguration.Configuration;
                }));
            }
        }

        private DelegateCommand selectInstanceAttributeConfigurationCommand;
        public override DelegateCommand SelectInstanceAttributeConfigurationCommand
        {
            get
            {
                return selectInstanceAttributeConfigurationCommand ?? (selectInstanceAttributeConfigurationCommand = new ExternalDelegateCommand(o =>
                {
                    var occurrenceConfigurationBuilderWrite = OccurrenceConfigurationBuilder.GetBuilderWrite(ProjectBase.CurrentInstance, itemPropertyMapperFactory);
                    var availableConfigurations = occurrenceConfigurationBuilderWrite.AllValidConfigurations(instanceAttributeManager).OfType<Integration.Concepts.Configurations.AttributeConfiguration>();

                    // This mirrors the article path but reads the key from SelectedInstanceConfig,
                    // so a selection made in one editor does not change the lookup in the other.
                    bool containsObjects = Container.Instance.Get<ICanGetObjects>().GetObjects(GetObjectsOption.Selected, SelectedInstanceConfig?.ExternalAttributeKeyDefinition?.StringId ?? string.Empty).Any();
                    var galtenixAttributeManager = occurrenceConfigurationBuilderWrite.GaltenixAttributeManager;
                    var viewModel = configurationEditorViewModelFactory.Value.Create(availableConfigurations, string.Empty, occurrenceConfigurationBuilderWrite, instanceAttributeManager, galtenixAttributeManager, "Item Occurrence <-> Object configuration", false, Language.GetLang("LANG_ARCHICAD"), null, null, null,
                        containsObjects ? null : Language.GetLang("LANG_WARNING_OBJECT_PROPERTIES_NOT_SHOWN"));
                    Frontend.WPF.Dialogs.DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this.OwnerViewModel, viewModel);
                    this.SelectedInstanceConfig = viewModel.SelectedAttributeConfiguration.Configuration;
                }));
            }
        }

        private DelegateCommand openCategoryDialogCommand;
        public override DelegateCommand OpenCategoryDialogCommand
        {
            get { return openCategoryDialogCommand ?? (openCategoryDialogCommand = new ExternalDelegateCommand(o =>
            {
            })); }
        }

        /// <summary>
        /// Every key gets the "archicad-addon-" prefix, keeping these stored values apart from keys
        /// of the same base name used elsewhere.
        /// </summary>
        protected override IKey RegistryKeyHideSubFFE
        {
            get { return Key.EquipmentOptionsHideSubArticles.WithPrefix("archicad-addon-"); }
        }
        protected override IKey RegistryKeyHideNotToBeModeled
        {
            get { return Key.EquipmentOptionsHideNotToBeModeled.WithPrefix("archicad-addon-"); }
        }
        protected override IKey RegistryKeyArticleResponsibility
        {
            get { return Key.ArticleResponsibility.WithPrefix("archicad-addon-"); }
        }
        /// <summary>
        /// The sync-not-linked and link-matched keys also get the "-occurrences" suffix, so their
        /// stored value is separate from a prefixed key without that suffix.
        /// </summary>
        protected override IKey RegKeySynchronizeNotLinked
        {
            get { return Key.SynchronizeNotLinkedItems.WithPrefix("archicad-addon-").WithSuffix("-occurrences"); }
        }
        protected override IKey RegKeyRandomMatching
        {
            get { return Key.MatchOccurrencesRandomly.WithPrefix("archicad-addon-"); }
        }
        protected override IKey RegKeyLinkMatched
        {
            get { return Key.LinkMatchedItems.WithPrefix("archicad-addon-").WithSuffix("-occurrences"); }
        }

        /// <summary>
        /// The base class calls this to get the starting room configuration. If the filtered set is
        /// empty, First() throws InvalidOperationException before any validity check runs.
        /// </summary>
        protected override Integration.Concepts.IAttributeConfigurationExtended InitializeRoomConfig()
        {
            var builder = RoomAttributeConfigurationBuilder.GetBuilderRead(ProjectBase.CurrentInstance, itemPropertyMapperFactory);
            // Configurations with an applicable-to limitation are removed before the
            // last-used-or-default choice, so a restricted configuration is never picked here even
            // if it was used last.
            var lastUsedConfig = builder.GetLastUsedOrDefaultBaseConfigurations(
                builder.AllConfigurations(roomAttributeManager).Where(conf => !conf.HasApplicableToLimitation)
            ).First();

            // An invalid pick is not skipped in favour of the next one; the method throws, and the
            // message includes the configuration's name and its validation messages.
            if (!lastUsedConfig.IsValid)
                throw new GaltenixException(
                    $"Please choose a valid configuration from \"Room <-> Zone Configuration\".\nThe configuration \"{lastUsedConfig.Name}\" that is currently selected is not valid. See a description below:\n\n{lastUsedConfig.ValidateErrorMessages}");

            return lastUsedConfig;
        }

        protected override Integration.Concepts.IAttributeConfigurationExtended InitializeArticleConfig()
        {
            // A new definition manager is built per call, as in the article select command, so
            // reading and editing do not share an instance.
            var articleConfigurationAttributeDefinitionManager = new ArticleConfigurationAttributeDefinitionManager(new ArticleConfigurationAttributeTranslator(), itemPropertyMapperFactory.Get<Domain.Article>());

            var builder = ObjectAttributeConfigurationBuilder.GetBuilderRead(ProjectBase.CurrentInstance, articleConfigurationAttributeDefinitionManager);
            var lastUsedConfig = builder.GetLastUsedOrDefaultBaseConfigurations(
                builder.AllConfigurations(articleAttributeManager).Where(conf => !conf.HasApplicableToLimitation)
            ).First();

            if (!lastUsedConfig.IsValid)
                throw new GaltenixException(
                    $"Please choose a valid configuration from \"Item <-> Object Configuration\".\nThe configuration \"{lastUsedConfig.Name}\" that is currently selected is not valid. See a description below:\n\n{lastUsedConfig.ValidateErrorMessages}");

            return lastUsedConfig;
        }

        /// <summary>
        /// Follows the same steps as the room and article initializers, using the occurrence
        /// builder and the instance attribute manager.
        /// </summary>
        protected override Integration.Concepts.IAttributeConfigurationExtended InitializeInstanceConfig()
        {
            var builder = OccurrenceConfigurationBuilder.GetBuilderRead(ProjectBase.CurrentInstance, itemPropertyMapperFactory);
            var lastUsedConfig = builder.GetLastUsedOrDefaultBaseConfigurations(
                builder.AllConfigurations(instanceAttributeManager).Where(conf => !conf.HasApplicableToLimitation)
            ).First();

            if (!lastUsedConfig.IsValid)
                throw new GaltenixException(
                    $"Please choose a valid configuration from \"Item Occurrence <-> Object Configuration\".\nThe configuration \"{lastUsedConfig.Name}\" that is currently selected is not valid. See a description below:\n\n{lastUsedConfig.ValidateErrorMessages}");

            return lastUsedConfig;
        }

    }
}
