/*
 * Runs a room synchronization with Bimplus from a dialog. The OK command disables the buttons and
 * reads the current room attribute configuration. It passes the checkbox flags to the room sync
 * service and shows reported percentages in Progress. A user-friendly exception is shown in an
 * error box. The command then waits 250 ms, publishes RefreshRoomsEvent and closes. The flags for
 * adding, updating and deleting in Galtenix default to whether the user has RoomWrite permission.
 */
using System;
using System.Windows.Input;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Services;
using Frontend.WPF.ViewModels;
using Integration.Bimplus.AttributeConfigurations;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Events;
using Frontend.Infrastructure.Notification;
using Infrastructure.Exceptions;
using Infrastructure.Tasks;
using Integration.Concepts.Syncing.Executer;
using Languages;

namespace Desktop.Bimplus.Dialogs
{
    public class SynchronizeRoomWithBimPlusViewModel : ViewModel
    {
        private readonly IBimplusAttributeConfigurationProvider configurationProvider;
        private readonly IBimPlusRoomSyncService roomSyncService;
        private readonly IMessageBoxService messageBoxService;
        public bool CanOk { get; set; } = true;
        public bool CanCancel { get; set; } = true;
        public bool UpdateBimplus { get; set; } = true;

        public SynchronizeRoomWithBimPlusViewModel(IBimplusAttributeConfigurationProvider configurationProvider,
            IBimPlusRoomSyncService roomSyncService, IMessageBoxService messageBoxService, IUserPermission currentUser)
        {
            this.roomSyncService = roomSyncService;
            this.configurationProvider = configurationProvider;
            this.messageBoxService = messageBoxService;

            this.OkCommand = new AsyncDelegateCommand(this.ExecuteSynchronizationAsync);

            // The add and update flags start true only with RoomWrite permission.
            this.UpdateGaltenix = this.AddToGaltenix = currentUser.Has(Permission.RoomWrite);
            
            // We don't want members to delete rooms from galtenix.
            this.DeleteFromGaltenix = this.AddToGaltenix;
        }

        public ICommand OkCommand { get; }

        public bool AddToGaltenix
        {
            get;
            set;
        }

        public bool UpdateGaltenix
        {
            get;
            set;
        }

        public bool DeleteFromGaltenix { get; set; }

        /// <summary>
        /// Fixed at 100 to match the percentage scale used by Report.
        /// </summary>
        public int Steps => 100;

        private int progress;
        public int Progress
        {
            get => this.progress;
            private set
            {
                this.progress = value;
                this.Notify();
            }
        }

        public void Report(SyncExecuterProgress value)
        {
            // The cast truncates, for example 42.7 percent shows as 42.
            this.Progress = (int) value.Percentage;
        }

        private static Task RaiseRefreshRoomsEventAsync(CancellationToken cancellationToken)
        {
            return Messenger.GlobalMessenger.PublishAsync(new RefreshRoomsEvent(), cancellationToken);
        }

        private async Task ExecuteSynchronizationAsync(object parameter, CancellationToken cancellationToken)
        {
            // Set before the sync runs, so the dialog reports true even if the sync fails.
            this.DialogResult = true;
            this.CanOk = false;
            this.CanCancel = false;

            // Progress<T> posts Report through the synchronization context captured here, so
            // updates reach the property from the creating thread.
            var progress = new Progress<SyncExecuterProgress>(this.Report);
            var attributeConfiguration = this.configurationProvider.GetCurrentRoomAttributeConfiguration();

            try
            {
                await this.roomSyncService.SyncAsync(progress, new SyncExecuterOptions
                {
                    UpdateGaltenix = this.UpdateGaltenix,
                    UpdateModel = this.UpdateBimplus,
                    CreateInGaltenix = this.AddToGaltenix,
                    DeleteFromGaltenix = this.DeleteFromGaltenix,
                    AttributeConfiguration = attributeConfiguration
                });
            }
            catch (Exception ex) when (ex is IUserFriendlyException userFriendlyException)
            {
                this.messageBoxService.Error(userFriendlyException.UserMessage);
            }

            // A cancelled token throws here, so the refresh event is not published.
            await Task.Delay(250, cancellationToken);
            await RaiseRefreshRoomsEventAsync(cancellationToken);
            this.Close();
        }
    }
}
