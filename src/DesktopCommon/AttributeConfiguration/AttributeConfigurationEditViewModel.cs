namespace Desktop.Common.AttributeConfiguration
{
    using Domain;
    using Frontend.Controls.WPF;
    using Frontend.Controls.WPF.AttributePicker;
    using Frontend.Infrastructure;
    using Frontend.Infrastructure.Commands;
    using Frontend.WPF.Services;
    using Frontend.WPF.ViewModel;
    using Infrastructure;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;
    using Integration.Concepts;
    using Integration.Concepts.Configurations;
    using Integration.Concepts.Syncing;
    using Languages;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// ViewModel for the AttributeConfigurationEditWindow
    /// </summary>
    public class AttributeConfigurationEditViewModel : ViewModelBase
    {
        private readonly IAttributeConfigurationBuilderWrite configurationBuilder;
        private readonly DefaultAttributeConfiguration defaultConfig;
        private readonly IConfigurationAttributeDefinitionManager galtenixAttributeManager;
        private readonly Lazy<ILinkedItemAttributeConfigurationProvider> currentConfigProvider;
        private readonly Lazy<IItemCache> itemCache;
        private readonly Lazy<IMessageBoxService> messageBoxService;
        private readonly IAttributeConfigurationPersister configurationPersister;
        private readonly IAttributeConfigurationElementPersister elementPersister;
        private readonly IExternalAttributeCreator externalAttributeCreator;
        private readonly IEnumerable<IAttributeDefinition> invalidSyncAttributeDefinitions;
        private readonly IEnumerable<IExternalAttributeDefinition> invalidExternalAttributeDefinitions;
        private readonly IExternalAttributeManager externalAttributeManager;
        private AttributeConfigurationViewModel configuration;
        private bool isAvailableToUsers;
        private bool isDefault;
        private bool newConfig;
        private AvailableGaltenixAttributeViewModel selectedGaltenixAttributesNotLinked;
        private AttributeConfigurationElementViewModel selectedLinkedAttribute;
        private IExternalAttributeDefinition selectedExternalAttributeNotLinked;
        private string externalAttributeFilter;
        private IEmbeddableAttributePickerViewModel galtenixAttributesViewModel;

        public AttributeConfigurationEditViewModel(
            IEnumerable<AttributeConfiguration> configurations,
            string selectConfigurationName,
            IAttributeConfigurationBuilderWrite configurationBuilder,
            IExternalAttributeManager externalAttributeManager,
            IConfigurationAttributeDefinitionManager galtenixAttributeManager,
            string title,
            bool newButtonVisible,
            string externalSystemName,
            IUserPermission currentUser,
            IEmbeddableAttributePickerViewModelFactory attributePickerFactory,
            Lazy<ILinkedItemAttributeConfigurationProvider> currentConfigProvider,
            Lazy<IItemCache> itemCache,
            Lazy<IMessageBoxService> messageBoxService,
            IAttributeConfigurationPersister configurationPersister,
            IAttributeConfigurationElementPersister elementPersister,
            IExternalAttributeCreator externalAttributeCreator,
            IEnumerable<IAttributeDefinition> invalidSyncAttributeDefinitions = null,
            IEnumerable<IExternalAttributeDefinition> invalidExternalAttributeDefinitions = null,
            string warningMessage = null)
        {
            this.Title = title;
            this.Notify(() => this.Title);
            this.ExternalSystemName = externalSystemName;
            this.WarningMessage = warningMessage;
            this.configurationBuilder = configurationBuilder;
            this.externalAttributeManager = externalAttributeManager;
            this.galtenixAttributeManager = galtenixAttributeManager;
            this.configurationPersister = configurationPersister;
            this.currentConfigProvider = currentConfigProvider;
            this.itemCache = itemCache;
            this.messageBoxService = messageBoxService;
            this.elementPersister = elementPersister;
            this.externalAttributeCreator = externalAttributeCreator;
            // Null lists become empty lists, so the availability check and the unlinked filter can
            // call Select and Contains without null checks.
            this.invalidSyncAttributeDefinitions = invalidSyncAttributeDefinitions ?? new List<IAttributeDefinition>();
            this.invalidExternalAttributeDefinitions = invalidExternalAttributeDefinitions ?? new List<IExternalAttributeDefinition>();
            this.AttributeConfigurations = new ObservableCollection<AttributeConfigurationViewModel>(
                    configurations.Select(c => new AttributeConfigurationViewModel(this.configurationPersister, c)));
            // Holds the DefaultAttributeConfiguration if there is one; it stays null otherwise,
            // which is why IsDefault calls it with "?.".
            this.defaultConfig = configurations.OfType<DefaultAttributeConfiguration>().FirstOrDefault();

            this.DeleteAttributeConfigurationCommand = new DelegateCommand(
                this.DeleteAttributeConfiguration,
                this.CanDeleteAttributeConfigurationExecute);
            this.LinkAttributeToRevitCommand = new DelegateCommand(this.LinkAttributeToRevit, this.CanLinkAttributeToRevitExecute);
            this.LinkAttributeToGaltenixCommand = new DelegateCommand(this.LinkAttributeToGaltenix, this.CanLinkAttributeToGaltenixExecute);
            this.LinkKeyAttributeCommand = new DelegateCommand(this.LinkKeyAttribute, this.CanLinkKeyAttributeExecute);
            this.UnlinkAttributeCommand = new DelegateCommand(this.UnlinkAttribute, this.CanUnlinkAttributeExecute);
            this.CreateExternalAttributeCommand = new DelegateCommand(this.CreateExternalAttribute, this.CanCreateExternalAttribute);
            this.CloseCommand = new DelegateCommand(o => this.Close());
            this.CloseFromXButtonCommand = new DelegateCommand(o =>
            {
                // Closing with the window's X button only clears the cached default configuration
                // for this entity type; CloseCommand instead runs Close.
                this.currentConfigProvider.Value.ClearCachedDefaultConfigIfSet(this.galtenixAttributeManager.DescriptorBuilder.EntityType);
            });

            // The create button is shown only when both the caller asks for it and a creator is
            // present; with a null creator the description falls back to an empty string.
            this.CreateExternalAttributeButtonVisibility = newButtonVisible && this.externalAttributeCreator != null
                                                       ? Visibility.Visible
                                                       : Visibility.Collapsed;

            this.CreateExternalAttributeDescription = this.externalAttributeCreator != null
                                                          ? this.externalAttributeCreator.Description
                                                          : string.Empty;
            // Only add-on admins can create configurations; CreateNewAttributeConfiguration checks
            // this flag again and returns without doing anything for other users.
            if (currentUser.IsAddonAdmin)
            {
                this.UserCanCreateNewConfiguration = true;
            }

            attributePickerFactory.RegisterInUseCheck(this.IsAttributeInUse);
            attributePickerFactory.RegisterIsAvailableCheck(
                stringId =>
                {
                    // An attribute counts as available to the picker only when its StringId is not
                    // among the invalid sync attribute definitions. With no invalid list given,
                    // the empty list from the constructor makes every attribute available.
                    return !this.invalidSyncAttributeDefinitions
                        .Select(ad => ad.StringId)
                        .Contains(stringId);
                });

            attributePickerFactory.RegisterRuntimeAttributes(galtenixAttributeManager.GetRuntimeAttributes());
            // The in-use check, availability check and runtime attributes are registered on the
            // factory before CreateViewModel, so the picker it creates can use them.
            // IsAttributeInUse tolerates a null LinkedAttributes because the picker may call it
            // before the first configuration is selected.
            GaltenixAttributesViewModel = attributePickerFactory.CreateViewModel();

            this.galtenixAttributesViewModel.SelectionChanged += this.OnTreeStructureSelectionChanged;
            // Picks the configuration to open with, in order: the one named by
            // selectConfigurationName, then the one flagged as default, then the first
            // DefaultAttributeConfiguration, then the first in the list. First() throws when
            // configurations is empty, so at least one configuration must be passed in.
            var selectedIndex = this.AttributeConfigurations.FirstOrDefault(x => x.Configuration.Name == selectConfigurationName) ??
                                this.AttributeConfigurations.FirstOrDefault(x => x.IsDefault) ??
                                this.AttributeConfigurations.FirstOrDefault(x => x.Configuration is DefaultAttributeConfiguration) ??
                                this.AttributeConfigurations.First();
            // Goes through the SelectedAttributeConfiguration setter so the linked and unlinked
            // lists, the grouping views and the picker's hidden items are all built before the
            // window shows. It must run after GaltenixAttributesViewModel is set, because the
            // setter calls HideIfExists on it.
            this.SelectedAttributeConfiguration = selectedIndex;
        }

        /// <summary>
        /// Gets or sets the attribute configurations.
        /// </summary>
        /// <value>
        /// The attribute configurations.
        /// </value>
        public ObservableCollection<AttributeConfigurationViewModel> AttributeConfigurations { get; set; }

        /// <summary>
        /// Viewmodel for galtenix attribute.
        /// </summary>
        public IEmbeddableAttributePickerViewModel GaltenixAttributesViewModel
        {
            get
            {
                return this.galtenixAttributesViewModel;
            }

            private set
            {
                this.galtenixAttributesViewModel = value;
                this.Notify("GaltenixAttributesViewModel");
            }
        }

        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        /// <value>
        /// The close command.
        /// </value>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Gets or sets the close from x button command.
        /// </summary>
        /// <value>
        /// The close from x button command.
        /// </value>
        public DelegateCommand CloseFromXButtonCommand { get; set; }

        /// <summary>
        /// Gets or sets the create external attribute command.
        /// </summary>
        /// <value>
        /// The create external attribute command.
        /// </value>
        public DelegateCommand CreateExternalAttributeCommand { get; set; }

        /// <summary>
        /// Gets or sets the delete attribute configuration command.
        /// </summary>
        /// <value>
        /// The delete attribute configuration command.
        /// </value>
        public DelegateCommand DeleteAttributeConfigurationCommand { get; set; }

        /// <summary>
        /// Gets the is available to users.
        /// </summary>
        /// <value>
        /// The is available to users.
        /// </value>
        public bool IsAvailableToUsers
        {
            get
            {
                return this.isAvailableToUsers;
            }

            // Writes the flag through to the selected configuration and saves it at once. If the
            // configuration is no longer available to users but is still the default, the default
            // flag is cleared as well, because IsDefaultEnabled requires availability. That
            // clearing runs the IsDefault setter, which saves a second time.
            set
            {
                this.isAvailableToUsers = value;
                this.SelectedAttributeConfiguration.Configuration.AvailableToUsers = this.isAvailableToUsers;
                this.SaveConfiguration(this.SelectedAttributeConfiguration);
                if (!this.SelectedAttributeConfiguration.Configuration.AvailableToUsers
                    && this.SelectedAttributeConfiguration.Configuration.IsDefault)
                {
                    this.IsDefault = false;
                }

                this.Notify(() => this.IsDefaultEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available to users enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is available to users enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsAvailableToUsersEnabled => this.SelectedAttributeConfiguration != null && !this.SelectedAttributeConfiguration.Configuration.IsReadOnly;

        /// <summary>
        /// Gets the is default.
        /// </summary>
        /// <value>
        /// The is default.
        /// </value>
        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }

            // Turning the flag on makes the selected configuration the only default among the
            // editable ones: every non-read-only configuration gets IsDefault set to whether it is
            // the selected one, and only configurations whose IsModified is then set are saved.
            // Read-only configurations keep their own flag. Turning the flag off changes and saves
            // only the selected configuration.
            set
            {
                this.isDefault = value;
                if (this.isDefault)
                {
                    foreach (var config in this.AttributeConfigurations)
                    {
                        if (!config.Configuration.IsReadOnly)
                        {
                            config.Configuration.IsDefault = Equals(config, this.SelectedAttributeConfiguration);
                            if (config.Configuration.IsModified)
                            {
                                this.SaveConfiguration(config);
                            }
                        }
                    }
                }
                else
                {
                    this.SelectedAttributeConfiguration.Configuration.IsDefault = this.isDefault;
                    this.SaveConfiguration(this.SelectedAttributeConfiguration);
                }

                // Lets the built-in default configuration recompute its own status after the flags
                // of the other configurations have changed.
                this.defaultConfig?.UpdateDefaultAndAvailableStatus();
                this.Notify(() => this.IsDefault);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is default enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultEnabled
        {
            get
            {
                // Default can be chosen only for an editable configuration that is also available
                // to users.
                if (this.IsAvailableToUsersEnabled && this.IsAvailableToUsers)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Warning message of any dependent validations
        /// </summary>
        public string WarningMessage { get; }

        /// <summary>
        /// Gets or sets the link attribute galtenix command.
        /// </summary>
        /// <value>
        /// The link attribute galtenix command.
        /// </value>
        public DelegateCommand LinkAttributeToGaltenixCommand { get; set; }

        /// <summary>
        /// Gets or sets the link attribute to revit command.
        /// </summary>
        /// <value>
        /// The link attribute to revit command.
        /// </value>
        public DelegateCommand LinkAttributeToRevitCommand { get; set; }

        /// <summary>
        /// Gets or sets the link key attribute command.
        /// </summary>
        /// <value>
        /// The link key attribute command.
        /// </value>
        public DelegateCommand LinkKeyAttributeCommand { get; set; }

        /// <summary>
        /// Gets the linked attributes.
        /// </summary>
        /// <value>
        /// The linked attributes.
        /// </value>
        public ObservableCollection<AttributeConfigurationElementViewModel> LinkedAttributes { get; private set; }

        /// <summary>
        /// Gets the external attributes not linked.
        /// </summary>
        /// <value>
        /// The external attributes not linked.
        /// </value>
        public ObservableCollection<IExternalAttributeDefinition> ExternalAttributesNotLinked { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show example value].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show example value]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowExampleValue { get; set; }

        /// <summary>
        /// Gets or sets the external attributes filter.
        /// </summary>
        /// <value>
        /// The external attributes filter.
        /// </value>
        public string ExternalAttributesFilter
        {
            get
            {
                return this.externalAttributeFilter;
            }

            // Replaces the filter on the default view of the unlinked list each time the text
            // changes. The comparison ignores case, so upper-casing the filter first does not
            // change the result. Label must not be null, while Description may be. A null
            // value throws when the filter runs, because ToUpper is called on it.
            set
            {
                CollectionViewSource.GetDefaultView(this.ExternalAttributesNotLinked).Filter = o =>
                {
                    var upperCaseFilter = value.ToUpper(CultureInfo.InvariantCulture);
                    var attr = (IExternalAttributeDefinition)o;
                    return attr.Label.Contains(upperCaseFilter, StringComparison.InvariantCultureIgnoreCase) ||
                    (attr.Description != null && attr.Description.Contains(upperCaseFilter, StringComparison.InvariantCultureIgnoreCase));
                };
                this.externalAttributeFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected attribute configuration.
        /// </summary>
        /// <value>
        /// The selected attribute configuration.
        /// </value>
        public AttributeConfigurationViewModel SelectedAttributeConfiguration
        {
            get
            {
                return this.configuration;
            }

            // Rebuilding the configuration against the external attribute manager comes first,
            // because Elements and NotLinkedModelElements are read from it straight after. New
            // collections are created on every selection, so the grouping and sorting are set up
            // again on their new default views. The backing fields for IsDefault and
            // IsAvailableToUsers are assigned directly so their setters do not save anything. The
            // value must not be null; a null here throws at the rebuild call.
            set
            {
                this.configuration = value;
                this.configuration.Configuration.ReBuild(this.externalAttributeManager);
                this.LinkedAttributes = new ObservableCollection<AttributeConfigurationElementViewModel>(
                    this.configuration.Configuration.Elements.Select(e => new AttributeConfigurationElementViewModel(e)));
                var externalAttributesNotLinked = this.configuration.Configuration.NotLinkedModelElements
                    .Where(c => !this.invalidExternalAttributeDefinitions.Contains(c));
                this.ExternalAttributesNotLinked = new ObservableCollection<IExternalAttributeDefinition>(externalAttributesNotLinked.ToList());

                var cview = CollectionViewSource.GetDefaultView(this.ExternalAttributesNotLinked);
                cview.GroupDescriptions.Clear();
                cview.GroupDescriptions.Add(new PropertyGroupDescription("GroupLabel"));
                // Hides in the picker every attribute that is already linked. Elements without an
                // attribute definition add a null id to this list.
                this.GaltenixAttributesViewModel.HideIfExists(this.LinkedAttributes.Select(a => a.Element.GaltenixAttributeDefinition?.StringId));

                cview = CollectionViewSource.GetDefaultView(this.LinkedAttributes);
                cview.GroupDescriptions.Clear();
                cview.GroupDescriptions.Add(new PropertyGroupDescription("SyncDirectionLabel"));
                // DeferRefresh applies both sort descriptions with a single refresh: by Direction
                // first, then by label within each direction.
                using (cview.DeferRefresh())
                {
                    cview.SortDescriptions.Clear();
                    cview.SortDescriptions.Add(new SortDescription("Direction", ListSortDirection.Ascending));
                    cview.SortDescriptions.Add(new SortDescription("GaltenixAttributeLabel", ListSortDirection.Ascending));
                }

                this.DeleteAttributeConfigurationCommand.RaiseCanExecuteChanged();
                this.Notify(() => this.CanRenameAttributeConfiguration);
                this.Notify(() => this.SelectedAttributeConfiguration);
                this.Notify(() => this.LinkedAttributes);
                this.Notify(() => this.ExternalAttributesNotLinked);
                this.isDefault = this.SelectedAttributeConfiguration.Configuration.IsDefault;
                this.isAvailableToUsers = this.SelectedAttributeConfiguration.Configuration.AvailableToUsers;
                this.Notify(() => this.IsAvailableToUsersEnabled);
                this.Notify(() => this.IsDefaultEnabled);
                this.Notify(() => this.IsAvailableToUsers);
                this.Notify(() => this.IsDefault);
                // The error box is suppressed while a new configuration is being selected, because
                // it is still empty and would fail validation.
                if (!this.configuration.Configuration.IsValid && !this.newConfig)
                {
                    MessageBox.Show(this.configuration.ValidateErrorMsgs, Language.GetLang("LANG_ERROR"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected attribute to link.
        /// </summary>
        /// <value>
        /// The selected attribute not linked.
        /// </value>
        public AvailableGaltenixAttributeViewModel SelectedGaltenixAttributesNotLinked
        {
            get
            {
                return this.selectedGaltenixAttributesNotLinked;
            }

            set
            {
                this.selectedGaltenixAttributesNotLinked = value;
                this.LinkAttributeToRevitCommand.RaiseCanExecuteChanged();
                this.LinkAttributeToGaltenixCommand.RaiseCanExecuteChanged();
                this.LinkKeyAttributeCommand.RaiseCanExecuteChanged();
                this.CreateExternalAttributeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected attribute to unlink.
        /// </summary>
        /// <value>
        /// The selected attribute to unlink.
        /// </value>
        public AttributeConfigurationElementViewModel SelectedLinkedAttribute
        {
            get
            {
                return this.selectedLinkedAttribute;
            }

            set
            {
                this.selectedLinkedAttribute = value;
                this.UnlinkAttributeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the selected external attribute not linked.
        /// </summary>
        /// <value>
        /// The selected external attribute not linked.
        /// </value>
        public IExternalAttributeDefinition SelectedExternalAttributeNotLinked
        {
            get
            {
                return this.selectedExternalAttributeNotLinked;
            }

            set
            {
                this.selectedExternalAttributeNotLinked = value;
                this.LinkAttributeToRevitCommand.RaiseCanExecuteChanged();
                this.LinkAttributeToGaltenixCommand.RaiseCanExecuteChanged();
                this.LinkKeyAttributeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the create external attribute button visibility.
        /// </summary>
        /// <value>
        /// The create external attribute button visibility.
        /// </value>
        public Visibility CreateExternalAttributeButtonVisibility { get; }

        /// <summary>
        /// Gets the create external attribute description.
        /// </summary>
        /// <value>
        /// The create external attribute description.
        /// </value>
        public string CreateExternalAttributeDescription { get; }

        /// <summary>
        /// Gets the name of the external system.
        /// </summary>
        /// <value>
        /// The name of the external system.
        /// </value>
        public string ExternalSystemName { get; }

        /// <summary>
        /// Gets the external attribute header.
        /// </summary>
        /// <value>
        /// The external attribute header.
        /// </value>
        public string ExternalAttributeHeader =>
            (this.ExternalSystemName ?? Language.GetLang("LANG_EXTERNAL"))
            + " " + Language.GetLang("LANG_ATTRIBUTE").ToLower(CultureInfo.CurrentCulture);

        /// <summary>
        /// Gets the external unlinked attributes header.
        /// </summary>
        /// <value>
        /// The external unlinked attributes header.
        /// </value>
        public string ExternalUnlinkedAttributesHeader =>
            Language.GetLang("LANG_UNLINKED_SYSTEM_ATTRIBUTES", (this.ExternalSystemName ?? Language.GetLang("LANG_EXTERNAL"))) + ":";

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; }

        /// <summary>
        /// Gets the unlink attribute.
        /// </summary>
        /// <value>
        /// The unlink attribute command.
        /// </value>
        public DelegateCommand UnlinkAttributeCommand { get; set; }

        /// <summary>
        /// Gets value indicateing whether user can create new configuration
        /// </summary>
        public bool UserCanCreateNewConfiguration { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can rename attribute configuration.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can rename attribute configuration; otherwise, <c>false</c>.
        /// </value>
        public bool CanRenameAttributeConfiguration
        {
            get
            {
                if (this.SelectedAttributeConfiguration == null || this.SelectedAttributeConfiguration.Configuration.IsReadOnly)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Determines whether this instance can delete attribute configuration.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can delete attribute configuration; otherwise, <c>false</c>.
        /// </returns>
        public bool CanDeleteAttributeConfigurationExecute(object param)
        {
            // The last remaining configuration cannot be deleted, so a selection always exists
            // after a delete.
            var selected = this.SelectedAttributeConfiguration;
            var isLastConfiguration = this.AttributeConfigurations.Count == 1;
            if (selected == null || selected.IsReadOnly || isLastConfiguration)
                {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance can link attribute galtenix execute the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can link attribute galtenix execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool CanLinkAttributeToGaltenixExecute(object param)
        {
            if (this.SelectedAttributeConfiguration == null || this.SelectedAttributeConfiguration.IsReadOnly)
            {
                return false;
            }

            // Linking in the FromModel direction needs both sides selected, and the picked
            // attribute must be writable, since that side receives the value.
            if (this.SelectedGaltenixAttributesNotLinked != null && this.SelectedExternalAttributeNotLinked != null && !this.SelectedGaltenixAttributesNotLinked.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance can link attribute revit execute the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can link attribute revit execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool CanLinkAttributeToRevitExecute(object param)
        {
            if (this.SelectedAttributeConfiguration == null || this.SelectedAttributeConfiguration.IsReadOnly)
            {
                return false;
            }

            // Linking in the ToModel direction needs the external attribute to be writable, since
            // it receives the value.
            if (this.SelectedGaltenixAttributesNotLinked != null && this.SelectedExternalAttributeNotLinked != null && !this.SelectedExternalAttributeNotLinked.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance can link key attribute execute the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can link key attribute execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool CanLinkKeyAttributeExecute(object param)
        {
            // A key can be linked only when the configuration needs one and has no applicable-to
            // limitation. Line 657 then allows at most one key per configuration. The key also
            // needs both sides selected, with at least one of them writable.
            if (this.SelectedAttributeConfiguration == null || this.SelectedAttributeConfiguration.IsReadOnly || this.SelectedAttributeConfiguration.Configuration.HasApplicableToLimitation || !this.SelectedAttributeConfiguration.Configuration.NeedsKey)
            {
                return false;
            }

            if (this.LinkedAttributes.Any(x => x.Direction == AttributeConfigurationElementDirection.Key))
                {
                return false;
            }

            if (this.SelectedGaltenixAttributesNotLinked != null && this.SelectedExternalAttributeNotLinked != null)
            {
                if (!this.SelectedExternalAttributeNotLinked.IsReadOnly ||
                    !this.SelectedGaltenixAttributesNotLinked.IsReadOnly)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance can unlink attribute execute the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can unlink attribute execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool CanUnlinkAttributeExecute(object param)
        {
            if (this.SelectedAttributeConfiguration == null || this.SelectedAttributeConfiguration.IsReadOnly)
            {
                return false;
            }

            if (this.SelectedLinkedAttribute != null && !this.SelectedLinkedAttribute.Element.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the new attribute configuration.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="copyFromSelected">if set to <c>true</c> [copy from selected].</param>
        public void CreateNewAttributeConfiguration(string name, bool copyFromSelected)
        {
            if (!this.UserCanCreateNewConfiguration)
            {
                return;
            }

            // Names must be unique among all configurations the builder knows about, not only the
            // ones in this window. The comparison is exact and case-sensitive.
            if (this.configurationBuilder.AllConfigurations(this.externalAttributeManager).Any(config => config.Name == name))
            {
                MessageBox.Show(
                    Language.GetLang("LANG_NAME_ALREADY_IN_USE_DESC", name),
                    Language.GetLang("LANG_NAME_ALREADY_IN_USE"));
                return;
            }

            var newConfig = this.configurationBuilder.NewAttributeConfiguration();
            newConfig.GaltenixConfigAttributeManager = this.galtenixAttributeManager;
            // The new configuration takes ApplicableTo from the selected one, so a configuration
            // must already be selected.
            newConfig.ApplicableTo = this.SelectedAttributeConfiguration.Configuration.ApplicableTo;
            newConfig.Name = name;
            var vm = new AttributeConfigurationViewModel(this.configurationPersister, newConfig);
            // The configuration is saved before elements are copied into it; CopyElementsFrom gets
            // the element persister, presumably to store the copies under the new configuration.
            this.SaveConfiguration(vm);
            this.AttributeConfigurations.Add(vm);
            if (copyFromSelected)
            {
                newConfig.CopyElementsFrom(this.LinkedAttributes.Select(x => x.Element).ToList(), this.elementPersister);
            }

            // The flag is raised only around this selection so the empty new configuration does
            // not trigger a validation error box.
            this.newConfig = true;
            this.SelectedAttributeConfiguration = vm;
            this.newConfig = false;
        }

        /// <summary>
        /// Clears the cached configurations and rebuilds the selected configuration when the window closes.
        /// </summary>
        protected override void HandleWindowClosing()
        {
            // Clears both caches so later readers load the saved configurations again, then
            // rebuilds the one that was shown.
            this.itemCache.Value.ClearCache<AttributeConfiguration>();
            this.itemCache.Value.ClearCache<AttributeConfigurationElement>();
            this.SelectedAttributeConfiguration.Configuration.ReBuild(this.externalAttributeManager);
            base.HandleWindowClosing();
        }

        private void CreateExternalAttribute(object param)
        {
            foreach (var selectedAttribute in this.GaltenixAttributesViewModel.GetSelectedAttributes())
            {
                // Creates one external attribute per selected picker attribute. A null result
                // stops the whole loop, so attributes later in the selection are skipped, while
                // those already handled stay added.
                var externalAttribute = this.externalAttributeCreator.CreateExternalAttribute(selectedAttribute, this.configuration.Configuration.Id);
                if (externalAttribute == null)
                {
                    return;
                }

                // The element is added to the configuration before saving. If the save fails it
                // stays in Elements, but it is not shown in LinkedAttributes and the picker item
                // stays visible.
                this.configuration.Configuration.Elements.Add(externalAttribute);
                var isSaved = this.elementPersister.Save(externalAttribute);

                if (isSaved)
                {
                    this.GaltenixAttributesViewModel.TreeViewModel.HideTreeViewitemFor(selectedAttribute.StringId);
                    this.SelectedGaltenixAttributesNotLinked = null;
                    this.LinkedAttributes.Add(new AttributeConfigurationElementViewModel(externalAttribute));
                }
            }
        }

        private bool CanCreateExternalAttribute(object param)
        {
            if (this.externalAttributeCreator != null
                && this.SelectedAttributeConfiguration != null
                && !this.SelectedAttributeConfiguration.Configuration.IsReadOnly
                && !this.GaltenixAttributesViewModel.GetSelectedAttributes().IsNullOrEmpty()

               )
            {
                // Besides the picker having a selection, a current single selection is also
                // required.
                return this.SelectedGaltenixAttributesNotLinked != null;
            }

            return false;
        }

        private bool IsAttributeInUse(IAttribute attribute)
        {
            if (this.LinkedAttributes == null)
            {
                    return false;
                }

            return this.LinkedAttributes.Any(linkedAttribute => linkedAttribute.Element.GaltenixAttributeDefinition?.StringId == attribute.StringId);
        }

        private void DeleteAttributeConfiguration(object param)
        {
            var conf = this.SelectedAttributeConfiguration;
            if (!this.messageBoxService.Value.Confirm(Language.GetLang("LANG_CONFIRM_DELETE") + " " + conf.Name, Language.GetLang("LANG_DELETE")))
            {
                return;
            }

            // Nothing changes in the window when the user cancels or the delete fails.
            if (!this.configurationPersister.Delete(conf.Configuration))
            {
                return;
            }

            this.itemCache.Value.ClearCache<AttributeConfiguration>();

            // Another configuration is selected before the deleted one is removed from the
            // collection, so the selection never points at a removed item. The delete command
            // guarantees at least one other configuration remains.
            var remainingConfigs = this.AttributeConfigurations.Where(a => a != null && a != conf);
            this.SelectedAttributeConfiguration = remainingConfigs.FirstOrDefault();
            this.AttributeConfigurations.Remove(conf);
            this.DeleteAttributeConfigurationCommand.RaiseCanExecuteChanged();
        }

        private void DoLinkAttribute(AttributeConfigurationElementDirection direction)
        {
            // Used for all three directions. The lists and the picker change only after a
            // successful save, so on failure both selections stay for a retry.
            var element = this.configuration.Configuration.CreateNewElement(this.SelectedGaltenixAttributesNotLinked.AttributeDefinition);
            element.ExternalAttributeDefinition = this.SelectedExternalAttributeNotLinked;
            element.Direction = direction;
            var isSaved = this.elementPersister.Save(element);
            if (isSaved)
            {
                this.ExternalAttributesNotLinked.Remove(this.SelectedExternalAttributeNotLinked);
                this.GaltenixAttributesViewModel.TreeViewModel.HideTreeViewitemFor(this.SelectedGaltenixAttributesNotLinked.StringId);
                this.SelectedGaltenixAttributesNotLinked = null;
                this.LinkedAttributes.Add(new AttributeConfigurationElementViewModel(element));
            }
        }

        private void LinkAttributeToGaltenix(object param)
        {
            this.DoLinkAttribute(AttributeConfigurationElementDirection.FromModel);
        }

        private void LinkAttributeToRevit(object param)
        {
            this.DoLinkAttribute(AttributeConfigurationElementDirection.ToModel);
        }

        private void LinkKeyAttribute(object param)
        {
            // A read-only external attribute can be made the key only after the user confirms the
            // warning; answering No stops the link.
            if (this.SelectedExternalAttributeNotLinked.IsReadOnly
                && MessageBox.Show(
                    Language.GetLang("LANG_WARNING_SELECTING_READ_ONLY_MODEL_ATTRIBUTE_AS_KEY_IN_CONFIGURATION"),
                    Language.GetLang("LANG_WARNING"),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }

            this.DoLinkAttribute(AttributeConfigurationElementDirection.Key);
        }

        private void UnlinkAttribute(object param)
        {
            // Unlinks every checked element, not only SelectedLinkedAttribute. ToList copies the
            // selection first, because LinkedAttributes is changed inside the loop. An element
            // leaves the window only after the persister deletes it and it is removed from the
            // configuration.
            foreach (var attributeConfigurationElementViewModel in this.LinkedAttributes.Where(att => att.IsSelected).ToList())
            {
                var galtenixAttribute = attributeConfigurationElementViewModel.Element.GaltenixAttributeDefinition;
                var externalAttribute = attributeConfigurationElementViewModel.Element.ExternalAttributeDefinition;
                var isDeleted = this.elementPersister.Delete(attributeConfigurationElementViewModel.Element);
                if (isDeleted)
                {
                    var isRemoved = this.configuration.Configuration.Elements.Remove(attributeConfigurationElementViewModel.Element);
                    if (isRemoved)
                    {
                        this.LinkedAttributes.Remove(attributeConfigurationElementViewModel);
                        if (galtenixAttribute != null)
                        {
                            this.GaltenixAttributesViewModel.TreeViewModel.ShowTreeViewItemFor(galtenixAttribute.StringId, true);
                        }

                        // An element without an external definition is treated as created from the
                        // picker side, so there is no external attribute to return to the unlinked
                        // list.
                        if (!this.IsNewlyCreatedFromGaltenix(externalAttribute))
                        {
                            this.ExternalAttributesNotLinked.Add(externalAttribute);
                        }
                    }
                }
            }

            // Removing a key makes LinkKeyAttribute possible again, and removing elements changes
            // what the other commands allow, so all of them are refreshed.
            this.LinkKeyAttributeCommand.RaiseCanExecuteChanged();
            this.LinkAttributeToGaltenixCommand.RaiseCanExecuteChanged();
            this.LinkAttributeToRevitCommand.RaiseCanExecuteChanged();
            this.UnlinkAttributeCommand.RaiseCanExecuteChanged();
        }

        private AvailableGaltenixAttributeViewModel ToAvailableGaltenixAttribute(IAttributeDescriptor forDefinition)
        {
            var isConfigured = false;
            var attribute = forDefinition.Attribute;
            if (attribute != null)
            {
                // Marks the attribute as configured when the manager has an import attribute for
                // it.
                isConfigured = this.galtenixAttributeManager.GetImportAttribute(attribute) != null;
            }

            return new AvailableGaltenixAttributeViewModel(forDefinition, isConfigured);
        }

        private bool IsNewlyCreatedFromGaltenix(IExternalAttributeDefinition revitAttrib)
        {
            return revitAttrib == null;
        }

        private void OnTreeStructureSelectionChanged(ILabeledItem newSelection)
        {
            // Selecting a group or nothing clears the picker selection, not the external
            // selection. Any other item is taken to be an IDescriptorAttribute; the cast throws if
            // it is not.
            if (newSelection == null || newSelection is IAttributeGroup)
            {
                this.SelectedGaltenixAttributesNotLinked = null;
            }
            else
            {
                var attributeDescriptor = ((IDescriptorAttribute)newSelection).AttributeDescriptor;
                this.SelectedGaltenixAttributesNotLinked = this.ToAvailableGaltenixAttribute(attributeDescriptor);
            }
        }

        private void SaveConfiguration(AttributeConfigurationViewModel config)
        {
            this.configurationPersister.Save(config.Configuration);
        }
    }
}
