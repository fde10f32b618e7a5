using System.Collections.Generic;
using System.Windows.Input;
using Desktop.Articles.Commands;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Dialogs.Product;
using Desktop.Common.Events;
using Desktop.Common.Files;
using Desktop.Common.Images.Commands;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Desktop.Common.Reports;
using Desktop.Common.Toolbar;
using Desktop.Ifc.AttributeConfigurations;
using Desktop.Ifc.Commands;
using Domain;
using Galtenix.Client.MainViews.Configuration;
using Languages;

namespace Galtenix.Client.MainViews.Articles
{
    /// <summary>
    /// The articles perspective: the article and occurrence lists with their specification,
    /// property, log, occurrence comparison and IFC viewer panes, and the ribbon of the article,
    /// IFC and viewer commands. Shown to users with equipment read rights.
    /// </summary>
    internal class ArticlesConfiguration : PerspectiveConfigurationBase
    {
        private readonly IUserPermission userPermission;

        public ArticlesConfiguration(IUserPermission userPermission, ICommandFactory commands)
            : base(CreateLayouts, ModuleType.Articles, () => CreateToolbar(commands, userPermission), null)
        {
            this.userPermission = userPermission;
        }

        public override string Title => Language.GetLang("LANG_ARTICLES");
        public override string IconResourceName => null;
        public override Key KeybindingKey => Key.D2;
        public override bool AvailableToCurrentUser => userPermission.EquipmentRights.HasReadPermission();
        public override bool HasSidebarButton => true;
        public override int DesiredOrder => 20;

        private static IEnumerable<Layout> CreateLayouts()
        {
            yield return new Layout(
                new LayoutPane("{348A9392-90F6-4DFE-A02C-C906C2BCBADB}", PaneDockPosition.Main), // ArticleListViewModel
                new LayoutPane("{30A53B59-9FC9-423F-9C8F-91B6CAB3986A}", PaneDockPosition.Main), // OccurrenceListViewModel
                new LayoutPane("{8E2F6A3D-41C7-4B95-A0D8-5F3C17E92B64}", PaneDockPosition.BottomOfMainList), // SpecificationPaneViewModel
                new LayoutPane("{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}", PaneDockPosition.Right), // PropertyPanelViewModel
                new LayoutPane("{5B0E3C1A-7D44-4E8B-9A6F-2C61D8F0B4A7}", PaneDockPosition.Right), // LogPaneViewModel
                new LayoutPane("{249CB812-06D3-4199-A8A4-53164536E6B4}", PaneDockPosition.Right), // OccurrenceMatchListInArticlePerspectivePaneViewModel
                new LayoutPane("{5CB35AED-5D7A-4F7D-A524-D18A6AAA6CF7}", PaneDockPosition.Right), // ExternalItemPropertyPanelViewModel
                new LayoutPane("{A186CDF5-1F03-4C9D-8F16-9057F7951650}", PaneDockPosition.Right)) // IfcViewerViewModel
            {
                IsDefaultForType = true
            };
        }

        private static IToolbarConfiguration CreateToolbar(ICommandFactory commands, IUserPermission userPermission)
        {
            var toolbar = new ToolbarConfiguration();
            var tab = toolbar.AddTab(Language.GetLang("LANG_ARTICLES"));
            var writeEquipment = new HasAtLeastWriteEquipmentPermission(userPermission);

            tab.AddGroup(Language.GetLang("LANG_ARTICLES"))
                .Add(commands.Create<OpenArticleCommand>())
                .Add(commands.Create<OpenArticleForOccurrenceCommand>())
                .Add(commands.Create<MakeChildCommand>())
                .Add(commands.Create<NonGlobalSelectionShowArticleLogCommand>())
                .Add(commands.Create<ArticleImportEquipmentCommand>())
                .Add(commands.Create<CreateProductForArticleCommand>())
                .Add(commands.Create<LinkFilesToArticlesCommand>())
                .Add(commands.Create<LinkFilesToOccurrencesCommand>())
                .Add(commands.Create<AddImageCommandBase>())
                .Add(commands.Create<RequestDialogCommand<RequestImportImagesToItemsDialog>>().Shown(Language.GetLang("LANG_ADD_IMAGES"), writeEquipment))
                .Add(commands.Create<RequestDialogCommand<RequestImportDocumentsToItemsDialog>>().Shown(Language.GetLang("LANG_FILES"), writeEquipment))
                .Add(Language.GetLang("LANG_REPORTS"), commands.Create<ArticleReportMenuItemProvider>());

            tab.AddGroup(Language.GetLang("LANG_IFC"))
                .Add(commands.Create<ConnectIfcModelCommand>())
                .Add(commands.Create<DisconnectIfcModelCommand>())
                .Add(commands.Create<SynchronizeOccurrencesWithIfcCommand>())
                .Add(commands.Create<OpenImportSystemsCommand>())
                .Add(Language.GetLang("LANG_ARTICLE"), commands.Create<ArticleIfcConfigurationsMenuItemProvider>())
                .Add(Language.GetLang("LANG_OCCURRENCES"), commands.Create<OccurrenceIfcConfigurationsMenuItemProvider>())
                .Add(Language.GetLang("LANG_SYSTEMS"), commands.Create<SystemIfcConfigurationsMenuItemProvider>())
                .Add(commands.Create<OpenAttributeConfiguration>());

            tab.AddGroup("Viewer")
                .Add(commands.Create<ZoomInCommand>())
                .Add(commands.Create<ZoomOutCommand>())
                .Add(commands.Create<ZoomInTopCommand>())
                .Add(commands.Create<ZoomInClipCommand>())
                .Add(commands.Create<IsolateCommand>())
                .Add(commands.Create<ToggleIfcSpacesCommand>())
                .Add(commands.Create<ToggleIfcSpaceWireFrameCommand>())
                .Add(commands.Create<HighlightOccurrencesCommand>())
                .Add(commands.Create<HighlightRoomsCommand>())
                .Add(commands.Create<ShowRoomInIfcViewerCommand>())
                .Add(commands.Create<CreateImageFromViewerCommand>());

            tab.AddGroup(Language.GetLang("LANG_EDIT_DYN_GUI"))
                .Add(commands.Create<RequestDialogCommand<RequestArticleDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_ARTICLE")))
                .Add(commands.Create<RequestDialogCommand<RequestOccurrenceDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_OCCURRENCES")))
                .Add(commands.Create<RequestDialogCommand<RequestSystemDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_SYSTEMS")))
                .Add(commands.Create<RequestDialogCommand<RequestMidafenDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_MIDAFEN_SHORT")))
                .Add(commands.Create<RequestDialogCommand<RequestProcurementDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_PURCHASE")))
                .Add(commands.Create<RequestDialogCommand<RequestReportDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_REPORTS")));
            return toolbar;
        }
    }
}
