using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Events;
using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Rooms.ViewModels
{
    /// <summary>The list of the project's rooms (the room perspective's main list, whose rooms the data sheet steps through).</summary>
    public class RoomListViewModel : ListViewModel<Room>
    {
        public RoomListViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<Room> columnBuilder, ITitleHandler titleHandler,
            IParametricItemViewModelFactory<Room, ParametricItemListItemViewModel<Room>> viewModelFactory)
            : base(scope, configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
            // The project's rooms that are not deleted, as the room-level navigation reads them.
            NavigationFilter = new DbFilter("deleted = false AND (level IN (SELECT id FROM room_function_structure WHERE project_id = :project) OR room_project_id = :project)",
                new Dictionary<string, object> { { "project", project.Id } });
        }

        public override string PaneName => Language.GetLang("LANG_ROOMS");

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Main;

        protected override void SetInitialDefaultColumns(IColumnBuilder<Room> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(room => room.RoomFunctionNumber, 80);
            columnBuilder.SetDefaultColumn(room => room.Name, 200);
        }

        protected override IDbItemBuilder<Room> GetBuilder() => ItemMapperBuilderFactory.Get<Room>();

        // While shown, the list reads its rooms again when they were changed in bulk (the Bimplus sync).
        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            Messenger.GlobalMessenger.SubscribeTo<RefreshRoomsEvent>(OnRefreshRoomsAsync);
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomsEvent>(this);
        }

        private Task OnRefreshRoomsAsync(RefreshRoomsEvent message, CancellationToken cancellationToken) => ForceReloadAsync(cancellationToken);
    }

    /// <summary>The list of the project's room templates.</summary>
    public class RoomTemplateListViewModel : ListViewModel<RoomTemplate>
    {
        public RoomTemplateListViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<RoomTemplate> columnBuilder, ITitleHandler titleHandler,
            IParametricItemViewModelFactory<RoomTemplate, ParametricItemListItemViewModel<RoomTemplate>> viewModelFactory)
            : base(scope, configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }

        public override string PaneName => Language.GetLang("LANG_ROOM_TEMPLATES");

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Main;

        protected override void SetInitialDefaultColumns(IColumnBuilder<RoomTemplate> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(template => template.RoomFunctionNumber, 80);
            columnBuilder.SetDefaultColumn(template => template.Name, 200);
        }

        protected override IDbItemBuilder<RoomTemplate> GetBuilder() => ItemMapperBuilderFactory.Get<RoomTemplate>();

        // While shown, the list reads its templates again after the Excel update and the equipment import.
        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            Messenger.GlobalMessenger.SubscribeTo<RefreshRoomTemplatesEvent>(OnRefreshRoomTemplatesAsync);
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomTemplatesEvent>(this);
        }

        private Task OnRefreshRoomTemplatesAsync(RefreshRoomTemplatesEvent message, CancellationToken cancellationToken) => ForceReloadAsync(cancellationToken);
    }
}
