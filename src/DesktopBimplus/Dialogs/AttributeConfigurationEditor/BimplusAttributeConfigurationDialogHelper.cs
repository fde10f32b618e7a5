/*
 * Opens a modal editor for Bimplus attribute configurations and saves the user's choice
 * afterwards. For the room type it takes the current configuration name, the room builder and the
 * external room attribute manager from the injected services, and lists every configuration the
 * builder yields as a wrapper. It also blocks on a Bimplus request for the project's default
 * attribute template to build a label. The view model factory receives all of these plus a
 * DisabledExternalAttributeCreator. After the modal window closes, the selection is written back
 * through the room configuration manager only if its name differs from the one that was current
 * before. Any other type returns without showing anything.
 */
using System;
using System.Linq;
using System.Windows;
using Frontend.Integration.AttributeConfiguration;
using Frontend.WPF.Dialogs;
using Infrastructure.Extensions;
using Infrastructure.Tasks;
using Integration.Bimplus;
using Integration.Bimplus.AttributeConfigurations;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Rooms;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;
using Microsoft.Extensions.Options;
using AttributeConfigurationWrapper = Integration.Concepts.Configurations.AttributeConfiguration;

namespace Desktop.Bimplus.Dialogs.AttributeConfigurationEditor
{
    public class BimplusAttributeConfigurationDialogHelper : IBimplusAttributeConfigurationDialogHelper
    {
        private readonly BimplusAttributeConfigurationProvider configurationProvider;
        /// <summary>
        /// These Lazy services are only resolved through Value in the Room branch and when saving,
        /// so nothing is created for an unhandled type.
        /// </summary>
        private readonly Lazy<IBimplusRoomAttributeConfigurationBuilderWrite> roomAttributeConfigurationBuilder;
        private readonly Lazy<BimplusRoomAttributeConfigurationManager> roomAttributeConfigurationManager;
        private readonly Lazy<BimplusRoomAttributeManager> externalRoomAttributeManager;
        private readonly IAttributeConfigurationEditViewModelFactory viewModelFactory;
        private readonly IDialogHelper dialogHelper;
        private readonly IOptions<BimplusSyncOptions> bimplusSyncOptions;
        private readonly IBimplusApi bimplusApi;

        public BimplusAttributeConfigurationDialogHelper(BimplusAttributeConfigurationProvider configurationProvider,
            Lazy<IBimplusRoomAttributeConfigurationBuilderWrite> roomAttributeConfigurationBuilder, Lazy<BimplusRoomAttributeConfigurationManager> roomAttributeConfigurationManager,
            Lazy<BimplusRoomAttributeManager> externalRoomAttributeManager,
            IAttributeConfigurationEditViewModelFactory viewModelFactory, IOptions<BimplusSyncOptions> bimplusSyncOptions,
            IBimplusApi bimplusApi, IDialogHelper dialogHelper)
        {
            this.configurationProvider = configurationProvider;
            this.roomAttributeConfigurationBuilder = roomAttributeConfigurationBuilder;
            this.roomAttributeConfigurationManager = roomAttributeConfigurationManager;
            this.externalRoomAttributeManager = externalRoomAttributeManager;
            this.viewModelFactory = viewModelFactory;
            this.dialogHelper = dialogHelper;
            this.bimplusSyncOptions = bimplusSyncOptions;
            this.bimplusApi = bimplusApi;
        }

        /// <summary>
        /// Blocks the caller twice: first while the template request runs, then until the modal
        /// window is closed.
        /// </summary>
        public void OpenBimplusAttributeConfigurationDialog(BimplusAttributeConfigurationType type)
        {
            string title;
            string configurationName;
            IAttributeConfigurationBuilderWrite configurationBuilder;
            IExternalAttributeManager externalAttributeManager;

            switch (type)
            {
                // Room is the only handled type; every other value returns before anything is
                // fetched or shown.
                case BimplusAttributeConfigurationType.Room:
                    title = $"{Languages.Language.GetLang("LANG_ROOM")} <-> {Languages.Language.GetLang("LANG_BIMPLUS")}";

                    // With no current room configuration the name is null; the comparison below
                    // then treats any selected name that is not null as a change.
                    configurationName = this.configurationProvider.GetCurrentRoomAttributeConfiguration()?.Name;
                    configurationBuilder = this.roomAttributeConfigurationBuilder.Value;
                    externalAttributeManager = this.externalRoomAttributeManager.Value;
                    break;
                default:
                    return;
            }

            // OfType keeps only elements that are AttributeConfigurationWrapper instances and
            // drops nulls, so the editor only sees wrapped configurations.
            var values = configurationBuilder.AllConfigurations(externalAttributeManager)
                .OfType<AttributeConfigurationWrapper>()
                .AsList();

            var galtenixAttributeManager = configurationBuilder.GaltenixAttributeManager;

            var options = this.bimplusSyncOptions.Value;
            // Blocks on the async call with the team slug and project id from the sync options.
            var defaultTemplate = AsyncHelper.RunSync(() => this.bimplusApi.GetDefaultProjectAttributeTemplateAsync(options.TeamSlug, options.ProjectId));
            // Without a template (none set for the project) or without its name the label is only the
            // Bimplus text, e.g. "Bimplus" instead of "Bimplus 'Template'".
            var assignedTemplate = defaultTemplate?.Name == null ? Languages.Language.GetLang("LANG_BIMPLUS") : $"{Languages.Language.GetLang("LANG_BIMPLUS")} '{defaultTemplate.Name}'";

            var attributeConfigurationEdit = this.viewModelFactory.Create(values, configurationName, configurationBuilder,
                externalAttributeManager,
                galtenixAttributeManager,
                title, false, assignedTemplate, new DisabledExternalAttributeCreator(configurationBuilder.GaltenixAttributeManager));

            // Set before the window is shown, so the editor displays example values from the
            // start.
            attributeConfigurationEdit.ShowExampleValue = true;

            var attributeConfigurationEditWindow = new AttributeConfigurationEditWindow();
            // ShowModal returns only after the window closes, so the selection read below is the
            // final one.
            this.dialogHelper.ShowModal(attributeConfigurationEditWindow, attributeConfigurationEdit);

            // Read whatever way the dialog was closed, because the result of ShowModal is ignored.
            var selectedConfiguration = attributeConfigurationEdit.SelectedAttributeConfiguration.Configuration;

            // The comparison ignores case: with "Default" current, choosing "default" saves
            // nothing, while choosing "Office" saves the new configuration.
            if (!string.Equals(configurationName, selectedConfiguration.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                // Checks the type again, so only room configurations are passed to the room
                // configuration manager.
                if (type == BimplusAttributeConfigurationType.Room)
                {
                    this.roomAttributeConfigurationManager.Value.SetConfiguration(selectedConfiguration);
                }
            }
        }
    }
}
