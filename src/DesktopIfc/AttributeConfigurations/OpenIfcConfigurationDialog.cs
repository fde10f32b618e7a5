using System;
using System.Linq;
using Frontend.Integration.AttributeConfiguration;
using Frontend.WPF.Dialogs;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc.Configuration;
using Languages;

namespace Desktop.Ifc.AttributeConfigurations
{
    /// <summary>
    /// Opens the attribute configuration editor over the IFC configurations of one kind, as the
    /// "edit configurations" item of the IFC configuration menus asks; like the settings dialog,
    /// it lists the configurations without a category limitation, starting with the one in use.
    /// </summary>
    public class OpenIfcConfigurationDialog : IOpenIfcConfigurationDialog
    {
        private readonly Lazy<IArticleAttributeConfigurationBuilder> articleBuilder;
        private readonly Lazy<IExternalArticleAttributeManager> articleAttributeManager;
        private readonly Lazy<IArticleConfigurationManager> articleConfigurationManager;
        private readonly Lazy<IOccurrenceAttributeConfigurationBuilder> occurrenceBuilder;
        private readonly Lazy<IExternalOccurrenceAttributeManager> occurrenceAttributeManager;
        private readonly Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationManager;
        private readonly Lazy<IRoomAttributeConfigurationBuilder> roomBuilder;
        private readonly Lazy<IExternalRoomAttributeManager> roomAttributeManager;
        private readonly Lazy<IRoomConfigurationManager> roomConfigurationManager;
        private readonly Lazy<ISystemAttributeConfigurationBuilder> systemBuilder;
        private readonly Lazy<IExternalSystemAttributeManager> systemAttributeManager;
        private readonly Lazy<ISystemConfigurationManager> systemConfigurationManager;
        private readonly IAttributeConfigurationEditViewModelFactory viewModelFactory;
        private readonly IExternalAttributeCreatorFactory attributeCreatorFactory;
        private readonly IDialogHelper dialogHelper;

        public OpenIfcConfigurationDialog(
            Lazy<IArticleAttributeConfigurationBuilder> articleBuilder, Lazy<IExternalArticleAttributeManager> articleAttributeManager, Lazy<IArticleConfigurationManager> articleConfigurationManager,
            Lazy<IOccurrenceAttributeConfigurationBuilder> occurrenceBuilder, Lazy<IExternalOccurrenceAttributeManager> occurrenceAttributeManager, Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationManager,
            Lazy<IRoomAttributeConfigurationBuilder> roomBuilder, Lazy<IExternalRoomAttributeManager> roomAttributeManager, Lazy<IRoomConfigurationManager> roomConfigurationManager,
            Lazy<ISystemAttributeConfigurationBuilder> systemBuilder, Lazy<IExternalSystemAttributeManager> systemAttributeManager, Lazy<ISystemConfigurationManager> systemConfigurationManager,
            IAttributeConfigurationEditViewModelFactory viewModelFactory, IExternalAttributeCreatorFactory attributeCreatorFactory, IDialogHelper dialogHelper)
        {
            this.articleBuilder = articleBuilder;
            this.articleAttributeManager = articleAttributeManager;
            this.articleConfigurationManager = articleConfigurationManager;
            this.occurrenceBuilder = occurrenceBuilder;
            this.occurrenceAttributeManager = occurrenceAttributeManager;
            this.occurrenceConfigurationManager = occurrenceConfigurationManager;
            this.roomBuilder = roomBuilder;
            this.roomAttributeManager = roomAttributeManager;
            this.roomConfigurationManager = roomConfigurationManager;
            this.systemBuilder = systemBuilder;
            this.systemAttributeManager = systemAttributeManager;
            this.systemConfigurationManager = systemConfigurationManager;
            this.viewModelFactory = viewModelFactory;
            this.attributeCreatorFactory = attributeCreatorFactory;
            this.dialogHelper = dialogHelper;
        }

        public void OpenIfcConfiguration(IfcConfigurationType configurationType)
        {
            switch (configurationType)
            {
                case IfcConfigurationType.ArticleData:
                    Open(articleBuilder.Value, articleAttributeManager.Value, articleConfigurationManager.Value, "LANG_ITEM_ATTRIBUTE_CONFIGURATION_EDITOR");
                    break;
                case IfcConfigurationType.Occurrence:
                    Open(occurrenceBuilder.Value, occurrenceAttributeManager.Value, occurrenceConfigurationManager.Value, "LANG_OCCURRENCE_DATA_ATTRIBUTE_CONFIGURATION_EDITOR");
                    break;
                case IfcConfigurationType.Room:
                    Open(roomBuilder.Value, roomAttributeManager.Value, roomConfigurationManager.Value, "LANG_ROOM_ATTRIBUTE_CONFIGURATION_EDITOR");
                    break;
                case IfcConfigurationType.System:
                    Open(systemBuilder.Value, systemAttributeManager.Value, systemConfigurationManager.Value, "LANG_SYSTEM_CONFIGURATION_EDITOR");
                    break;
            }
        }

        private void Open(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager externalAttributeManager, IConfigurationManager configurationManager, string titleToken)
        {
            var configurations = builder.AllConfigurations(externalAttributeManager)
                .Where(configuration => !configuration.HasApplicableToLimitation)
                .OfType<AttributeConfiguration>();
            var creator = externalAttributeManager.SupportsAttributeCreation
                ? attributeCreatorFactory.Create(builder.GaltenixAttributeManager, externalAttributeManager)
                : null;
            var viewModel = viewModelFactory.Create(configurations, configurationManager.GetConfiguration()?.Name ?? string.Empty, builder, externalAttributeManager,
                builder.GaltenixAttributeManager, Language.GetLang(titleToken), true, "IFC", creator);
            dialogHelper.ShowModal(new AttributeConfigurationEditWindow(), viewModel);
        }
    }
}
