using System.Collections.Generic;
using System.Windows.Input;
using Desktop.Bimplus.Commands;
using Desktop.Bimplus.Dialogs.AttributeConfigurationEditor;
using Desktop.Bimplus.Ribbon;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Events;
using Desktop.Common.Images.Commands;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Desktop.Common.Toolbar;
using Desktop.Ifc.AttributeConfigurations;
using Desktop.Ifc.Commands;
using Desktop.Rooms.Commands;
using Desktop.Rooms.RoomTemplates.Commands;
using Desktop.Rooms.ViewModels;
using Domain;
using Galtenix.Client.MainViews.Configuration;
using Integration.Bimplus.Rooms;
using Languages;
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Galtenix.Client.MainViews.Rooms
{
    /// <summary>
    /// The rooms perspective: the room-level navigation, the room and room-template lists with their
    /// property, specification and log panes, and the ribbon of the room commands. Shown to users
    /// with room read rights.
    /// </summary>
    internal class RoomsConfiguration : PerspectiveConfigurationBase
    {
        private readonly IUserPermission userPermission;

        public RoomsConfiguration(IUserPermission userPermission, ICommandFactory commands, IResolutionRoot container)
            : base(CreateLayouts, ModuleType.Rooms, () => CreateToolbar(commands, container, userPermission), null)
        {
            this.userPermission = userPermission;
        }

        public override string Title => Language.GetLang("LANG_ROOMS");
        public override string IconResourceName => null;
        public override Key KeybindingKey => Key.D1;
        public override bool AvailableToCurrentUser => userPermission.RoomRights.HasReadPermission();
        public override bool HasSidebarButton => true;
        public override int DesiredOrder => 10;

        private static IEnumerable<Layout> CreateLayouts()
        {
            yield return new Layout(
                new LayoutPane("{D21965D9-CA87-4D8D-9BE2-0A6BB0EF0049}", PaneDockPosition.Main), // RoomListViewModel
                new LayoutPane("{A5C3A7CF-D6DE-47FA-BA48-6F0573053715}", PaneDockPosition.Main), // RoomTemplateListViewModel
                new LayoutPane("{8E2F6A3D-41C7-4B95-A0D8-5F3C17E92B64}", PaneDockPosition.BottomOfMainList), // SpecificationPaneViewModel
                new LayoutPane("{3F9D2B61-84C7-4E0A-B5D3-6A1E7C28F940}", PaneDockPosition.Right), // RoomLevelLazyNavigationPaneViewModel
                new LayoutPane("{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}", PaneDockPosition.Right), // PropertyPanelViewModel
                new LayoutPane("{5B0E3C1A-7D44-4E8B-9A6F-2C61D8F0B4A7}", PaneDockPosition.Right)) // LogPaneViewModel
            {
                IsDefaultForType = true
            };
        }

        private static IToolbarConfiguration CreateToolbar(ICommandFactory commands, IResolutionRoot container, IUserPermission userPermission)
        {
            var toolbar = new ToolbarConfiguration();
            var tab = toolbar.AddTab(Language.GetLang("LANG_ROOMS"));
            var writeRooms = new HasAtLeastWriteRoomPermission(userPermission);

            tab.AddGroup(Language.GetLang("LANG_FUNCTIONS"))
                .Add(commands.Create<CopyRoomLevelCommand>())
                .Add(commands.Create<MoveRoomLevelCommand>())
                .Add(commands.Create<LinkFilesToRoomLevelsCommand>());

            tab.AddGroup(Language.GetLang("LANG_ROOMS"))
                .Add(commands.Create<OpenRoomNameEditorDialogCommand>())
                .Add(commands.Create<OpenRdsCommand<Room, RoomListViewModel>>())
                .Add(commands.Create<LinkFilesToRoomsCommand>())
                .Add(commands.Create<AddImageCommandBase>())
                .Add(commands.Create<RequestDialogCommand<RequestImportRoomImageDialog>>().Shown(Language.GetLang("LANG_ADD_IMAGES"), writeRooms))
                .Add(commands.Create<RequestDialogCommand<RequestImportRoomDocumentDialog>>().Shown(Language.GetLang("LANG_FILES"), writeRooms));

            tab.AddGroup(Language.GetLang("LANG_ROOM_TEMPLATES"))
                .Add(commands.Create<OpenRdsCommand<RoomTemplate, RoomTemplateListViewModel>>())
                .Add(commands.Create<RoomTemplateUpdateCommand>())
                .Add(commands.Create<RoomTemplateImportEquipmentCommand>())
                .Add(commands.Create<LinkFilesToRoomTemplatesCommand>());

            var bimplusServer = container.Get<HideIfNoBimplusServerConfigured>();
            var bimplusConnected = container.Get<HideIfNotConnectedToBimPlusRule>();
            var bimplusAttributes = container.Get<OpenBimplusAttributeConfigurationEditorViewModel>(
                new ConstructorArgument("configurationType", BimplusAttributeConfigurationType.Room));
            // After the editor the room configurations are loaded again, so the next sync uses them as edited.
            bimplusAttributes.ConfigurationsChanged += container.Get<IBimplusRoomAttributeConfigurationManager>().ResetConfigurations;
            tab.AddGroup("BIM")
                .Add(Language.GetLang("LANG_IFC"), commands.Create<RoomIfcConfigurationsMenuItemProvider>())
                .Add(commands.Create<OpenAttributeConfiguration>())
                .Add(commands.Create<ConnectBimplusCommand>(), bimplusServer)
                .Add(commands.Create<DisconnectBimplusCommand>(), bimplusConnected)
                .Add(commands.Create<SynchronizeRoomWithBimPlusCommand>(), bimplusConnected)
                .Add(bimplusAttributes.Header, bimplusAttributes.Command, bimplusServer);

            tab.AddGroup(Language.GetLang("LANG_EDIT_DYN_GUI"))
                .Add(commands.Create<RequestDialogCommand<RequestRdsDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_ROOM")))
                .Add(commands.Create<RequestDialogCommand<RequestFunctionProgramDynGuiEditorDialog>>().Shown(Language.GetLang("LANG_FUNCTION_PROGRAM")))
                .Add(commands.Create<RequestDialogCommand<RequestIntegrityRuleDialog>>().Shown(Language.GetLang("LANG_INTEGRITY_RULES")));
            return toolbar;
        }
    }
}
