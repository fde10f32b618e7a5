/*
 * A pane view model that hosts the IFC 3D viewer and shows a status message while its model file
 * is checked, generated, downloaded and loaded. The constructor builds the view and an
 * IfcViewerNavigationHandler over its viewer form, then initializes the supplied event handler
 * with both. Subscribing hooks ViewerModelFileGeneration messages, data source connection changes
 * and viewer GUID picks. A Valid status loads the model file into the viewer, while losing the IFC
 * connection closes it. Unsubscribing removes these hooks and the event handler's registrations.
 */
using Integration.IfcViewer;

namespace Desktop.Ifc
{
    #region

    using System;
    using System.IO;
    using Desktop.Common;
    using Desktop.Common.Panes;
    using Frontend.Infrastructure.Notification;
    using Frontend.Integration.ConnectionStatus;
    using Integration.Ifc;
    using Languages;

    #endregion

    public class IfcViewerViewModel : BasePaneViewModel<IfcViewerView>
    {
        #region Constructors and Destructors

        private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
        public IfcViewerViewModel(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry, BaseIfcViewerEventHandler eventHandler, Desktop.Common.MainViews.IPerspectiveModule module)
            : base(new IfcViewerView(), scope, module)
        {
            this.dataSourceRegistry = dataSourceRegistry;
            // The reading message is replaced before the constructor returns, so the pane starts
            // out asking for an IFC connection.
            ConnectionStatusMessage = Language.GetLang("LANG_READING");
            NavigationHandler = new IfcViewerNavigationHandler(Viewer);
            EventHandler = eventHandler;
            EventHandler.Initialize(NavigationHandler, View);
            ConnectionStatusMessage = Language.GetLang("LANG_CONNECT_TO_IFC");
        }

        #endregion
        public BaseIfcViewerEventHandler EventHandler
        {
            get;
        }

        public IfcViewerNavigationHandler NavigationHandler
        {
            get;
            private set;
        }

        #region Public Properties

        public OctagaViewerForm Viewer
        {
            get { return View.Viewer; }
        }

        public bool IsViewerReady
        {
            get { return Viewer != null && Viewer.IsInitialized(); }
        }

        private string connectionStatusMessage;

        public string ConnectionStatusMessage
        {
            get { return connectionStatusMessage; }
            set
            {
                // Notify runs only when the text changes. The text becomes null once a model has
                // been handed to the viewer.
                if (connectionStatusMessage == value)
                    return;

                connectionStatusMessage = value;
                Notify("ConnectionStatusMessage");
            }
        }

        #endregion

        #region Properties

        protected sealed override string PaneName
        {
            get
            {
                return Language.GetLang("LANG_IFC_VIEWER");
            }
        }

        #endregion

        #region Methods

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            Messenger.GlobalMessenger.SubscribeTo<ViewerModelFileGeneration>(ViewerModelStatusChanged);
            dataSourceRegistry.ConnectionChanged += OnConnectionChanged;
            // When there is no connection, or the data source is not an IIfcDataSource, the
            // connect prompt is put back.
            if(!dataSourceRegistry.IsConnected || !(dataSourceRegistry.GetCurrentDataSource() is IIfcDataSource))
                ConnectionStatusMessage = Language.GetLang("LANG_CONNECT_TO_IFC");

            // Viewer picks go straight to the event handler's GuidSelected with the GUID and the
            // type name.
            Viewer.OnSelectedGuid += EventHandler.GuidSelected;
            Viewer.ViewerReady += IfcViewerReady;
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            dataSourceRegistry.ConnectionChanged.RemoveHandler(OnConnectionChanged);
            Messenger.GlobalMessenger.UnsubscribeFrom<ViewerModelFileGeneration>(this);
            EventHandler.UnsubscribeFromEvents();
            // After the handler drops its own subscriptions, its handlers are also removed from
            // the scope and from the current perspective's views.
            Scope.RemoveAllHandlersFor(EventHandler);
            CurrentPerspective.Views.RemoveHandlersFor(EventHandler);

            // IsViewerReady guards against a null or uninitialized viewer before the model is
            // closed.
            if(IsViewerReady)
                Viewer.CloseOmxModel();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Replays ViewerModelFileGeneration.Current, so a pane shown after the status messages
            // still loads or reports the model.
            if(Viewer != null && dataSourceRegistry.IsConnected && dataSourceRegistry.GetCurrentDataSource() is IIfcDataSource)
                ViewerModelStatusChanged(ViewerModelFileGeneration.Current);
        }

        protected override void Focused()
        {
            //We have nothing to focus on.
        }

        private void IfcViewerReady()
        {
        }

        private void ViewerModelStatusChanged(ViewerModelFileGeneration status)
        {
            // Statuses not listed here leave the message unchanged.
            switch(status.Status)
            {
                case ViewerModelFileGenerationStatus.Checking:
                    ConnectionStatusMessage = Language.GetLang("LANG_CHECKING_3D_MODEL");
                    break;
                case ViewerModelFileGenerationStatus.Generating:
                    // The open model is closed before regeneration starts.
                    Viewer.CloseOmxModel();
                    ConnectionStatusMessage = Language.GetLang("LANG_GENERATING_3D_VIEWER_MODEL");
                    break;
                case ViewerModelFileGenerationStatus.Downloading:
                    ConnectionStatusMessage = Language.GetLang("LANG_DOWNLOADING_3D_DATA");
                    break;
                case ViewerModelFileGenerationStatus.Valid:
                    ConnectionStatusMessage = Language.GetLang("LANG_3D_LOADING");
                    // A Valid status whose path is empty or points to a missing file is reported
                    // as an invalid model instead of being loaded.
                    if(string.IsNullOrEmpty(status.ViewerModelPath) || !System.IO.File.Exists(status.ViewerModelPath))
                    {
                        ConnectionStatusMessage = Language.GetLang("LANG_INVALID_3D_VIEWER_MODEL");
                        break;
                    }
                    Viewer.SetTargetModel(status.ViewerModelPath);
                    ConnectionStatusMessage = null;
                    break;
                case ViewerModelFileGenerationStatus.PermissionDenied:
                    ConnectionStatusMessage = Language.GetLang("LANG_PERMISSION_DENIED");
                    break;
                case ViewerModelFileGenerationStatus.Invalid:
                    ConnectionStatusMessage = Language.GetLang("LANG_INVALID_3D_VIEWER_MODEL");
                    break;
            }

        }
        private void OnConnectionChanged()
        {
            // Only the loss of an IFC connection is handled here. A new connection loads nothing,
            // because loading waits for a Valid ViewerModelFileGeneration status.
            if(!dataSourceRegistry.IsConnected || !(dataSourceRegistry.GetCurrentDataSource() is IIfcDataSource))
            {
                Viewer.CloseOmxModel();
                ConnectionStatusMessage = Language.GetLang("LANG_CONNECT_TO_IFC");
            }
        }
        #endregion
    }
}
