/*
 * Turns IFC viewer picks and room-level selection messages into selections on the shared Mediator
 * scope. The constructor subscribes to IfcSelectEvent<RoomLevel> messages and to the focus event
 * of its SelectionEventHandler. Initialize then supplies the navigation handler and the view whose
 * dispatcher Async needs. GuidSelected finds the picked object in the object store in a background
 * step, and a UI step then selects and focuses it as an IExternalItem. Subclasses supply focus
 * handling, viewer-ready handling and the teardown that UnsubscribeFromEvents calls last.
 */
namespace Desktop.Ifc
{
    using System;
    using System.Linq;
    using Common;
    using Frontend.Controls.WPF.MultiThreading;
    using Frontend.Integration.ConnectionStatus;
    using Frontend.Infrastructure.Notification;
    using Frontend.Infrastructure.Multithreading;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;
    using Domain;
    using Integration.Ifc.Room;
    using Integration.IfcViewer;
    using global::Ifc.Base;
    using global::Ifc.Base.IfcClasses;
    using Integration.Ifc.Occurrences;
    using Infrastructure.Data;
    using System.Collections.Generic;
    using Integration.Concepts.Model;
    using Common.Ifc;
    using Frontend.WPF.View;

    public abstract class BaseIfcViewerEventHandler
    {
        #region Constructors and Destructors
        protected BaseIfcViewerEventHandler(Mediator scope, Func<IIfcObjectStore> getObjectStore, IDbItemBuilder<Room> roomBuilder, ISqlExecuter executer, IAsyncHelper asyncHelper, IFrontendExternalDataSourceRegistry externalDataSourceRegistry)
        {
            Scope = scope;
            GetObjectStore = getObjectStore;
            RoomBuilder = roomBuilder;
            Executer = executer;
            AsyncHelper = asyncHelper;
            ExternalDataSourceRegistry = externalDataSourceRegistry;
            Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.SubscribeTo<IfcSelectEvent<RoomLevel>>(IfcSelectionChange);

            // The SelectionEventHandler gets this handler's concrete type and an empty type list.
            // FocusType runs when focus changes without a selection change.
            SelectionEventHandler = new SelectionEventHandler(scope, GetType(), new List<Type>());
            SelectionEventHandler.FocusChangedWithNoSelectionChange += FocusType;

            HighlightOccurrenceOptionChanged = new WeakEvent<HighlightOccurrenceOption>();
        }
        #endregion

        #region Public Properties

        public enum HighlightOccurrenceOption
        {
            RoomOccursIn,
            Item
        }

        private HighlightOccurrenceOption highlightArticleOption;

        /// <summary>
        /// The setter fires HighlightOccurrenceOptionChanged on every assignment, including one
        /// that repeats the current value.
        /// </summary>
        public HighlightOccurrenceOption HighlightArticleOption
        {
            set
            {
                highlightArticleOption = value;
                HighlightOccurrenceOptionChanged.Fire(value);
            }
            get { return highlightArticleOption; }
        }
        #endregion

        #region Properties

        protected Mediator Scope
        {
            get;
        }

        protected Func<IIfcObjectStore> GetObjectStore
        {
            get;
        }

        protected IDbItemBuilder<Room> RoomBuilder
        {
            get;
        }

        protected ISqlExecuter Executer
        {
            get;
        }

        protected IAsyncHelper AsyncHelper
        {
            get;
        }

        protected IFrontendExternalDataSourceRegistry ExternalDataSourceRegistry
        {
            get;
        }

        protected SelectionEventHandler SelectionEventHandler
        {
            get;
        }

        public WeakEvent<HighlightOccurrenceOption> HighlightOccurrenceOptionChanged
        {
            get; set;
        }

        protected IIfcViewerNavigationHandler NavigationHandler { get; private set; }
        protected IView View { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Must run before GuidSelected or Async. Until then View and NavigationHandler are null,
        /// and Async would throw NullReferenceException. A second call attaches ViewerOnViewerReady
        /// a second time.
        /// </summary>
        public void Initialize(IIfcViewerNavigationHandler navigationHandler, IView view)
        {
            NavigationHandler = navigationHandler;
            View = view;
            NavigationHandler.ViewerReady += ViewerOnViewerReady;
        }

        protected abstract void OnUnsubscribeFromEvents();
        public void UnsubscribeFromEvents()
        {
            Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.UnsubscribeFrom<IfcSelectEvent<RoomLevel>>(this);
            OnUnsubscribeFromEvents();
        }

        private void IfcSelectionChange(IfcSelectEvent<RoomLevel> e)
        {
            // Stores the message's room-level selection, keyed by this handler's concrete type.
            Scope.For<RoomLevel>().Selection.SetFor(GetType(), e.Selection);
        }

        public void GuidSelected(string guid, string type)
        {
            IExternalItem externalObject = null;

            // Any exception in the lookup is swallowed. externalObject then stays null, so the ui
            // action does nothing.
            Action longstanding = () =>
            {
                try
                {
                    // Single quotes in the GUID are doubled before it goes into the GlobalId
                    // filter, so a'b becomes a''b. Only the first match of the given type or its
                    // subtypes is used.
                    var ifcObject = GetObjectStore().GetAllWithSubtypes<IfcObjectDefinition>(type, null, "GlobalId='{0}'".FormatWith(guid?.Replace("'", "''"))).FirstOrDefault();
                    if(ifcObject != null)
                    {
                        // Only an IFCSPACE that is an IfcSpatialStructureElement becomes an
                        // IfcRoom. Every other found object, including an IFCSPACE of another
                        // class, falls through to IfcInstance.
                        if(type == "IFCSPACE")
                        {
                            var space = ifcObject as IfcSpatialStructureElement;
                            if(space != null)
                            {
                                externalObject = new IfcRoom(space);
                            }
                        }
                        if(externalObject == null)
                            externalObject = new IfcInstance(ifcObject);
                    }
                }
                catch(Exception)
                {
                }
            };

            // Sets the selection first, then moves focus to IExternalItem with a null argument.
            // Nothing changes when the lookup found no object.
            Action ui = () =>
            {
                if(externalObject != null)
                {
                    Scope.For<IExternalItem>().Selection.Set(externalObject);
                    Scope.Focus.Set(null, typeof(IExternalItem));
                }
            };
            Async(longstanding, ui);
        }

        /// <summary>
        /// Hands the background work and the UI refresh to a TaskController bound to the view's
        /// dispatcher. Its first argument is an empty action.
        /// </summary>
        public void Async(Action longStandingAction, Action uiRefreshAction)
        {
            var taskController = new TaskController(() =>
            {
            }, View.Dispatcher);

            taskController.Start(longStandingAction, uiRefreshAction);
        }
        protected abstract void FocusType(Type obj);

        protected abstract void ViewerOnViewerReady();
        #endregion
    }
}
