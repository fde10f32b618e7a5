/*
 * Keeps a property pane in step with the mediator's FileMeta selection. On each selection change
 * it detaches the old pane's handlers and builds a new FileViewModel only when exactly one file is
 * selected. The constructor subscribes to selection changes and schedules an initial update
 * through the async helper, so the pane reflects the selection that exists at creation. OnClose
 * detaches handlers for both the pane and this object from the scope and the module views, and
 * IsClosing defers to the pane.
 */
#region Using Directives

using Desktop.Common.MainViews;
using Desktop.Common.Property;
using Domain;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModel;
using Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

#endregion

namespace Desktop.Common.Files
{
    /// <summary>
    ///     Contains a file with only configuration-specific fields, and is used to edit the configuration of a file.
    /// </summary>
    public class FileEditPropertiesViewModel : ViewModelBase<FilePropertiesEditView>, IDynamicPropertiesViewModel
    {
        #region Events

        /// <summary>
        /// Raised after every handled selection change, once PropertyPane has been notified,
        /// including when the pane became null.
        /// </summary>
        public event Action OnSelectionHandled;

        #endregion
        private readonly FileViewModelFactory fileViewModelFactory;
        private readonly IPerspectiveModule module;

        #region Constructors

        public FileEditPropertiesViewModel(FilePropertiesEditView view, Mediator scope,
                                           IAsyncHelper asyncHelper, FileViewModelFactory fileViewModelFactory, IPerspectiveModule module)
            : base(view)
        {
            Scope = scope;
            this.module = module;
            this.fileViewModelFactory = fileViewModelFactory;
            Scope.For<FileMeta>().Selection.Changed.After += OnFileSelectionChanged;

            Action updateAction = () => OnFileSelectionChanged(Scope.For<FileMeta>().Selection.Get());

            // The first delegate does nothing; the current selection is read in updateAction, the
            // second delegate handed to the helper.
            asyncHelper.Async(view, () => { }, updateAction);
        }

        #endregion

        #region Properties

        public FileViewModel PropertyPane { get; private set; }

        public Mediator Scope { get; private set; }

        #endregion
        public void ResumeUpdate()
        {
        }

        public void OnClose()
        {
            Scope.RemoveAllHandlersFor(PropertyPane);
            Scope.RemoveAllHandlersFor(this);
            module.Views.RemoveHandlersFor(PropertyPane);
            module.Views.RemoveHandlersFor(this);
        }

        public bool IsClosing()
        {
            // With no pane there is nothing to hold closing back, so it reports true.
            return PropertyPane == null || PropertyPane.IsClosing();
        }

        public void SuspendUpdate()
        {
        }

        private void OnFileSelectionChanged(IEnumerable<FileMeta> files)
        {
            // Null entries are dropped and the sequence is materialized, so the single-item check
            // and First both see the same list.
            files = files.IgnoreNulls().AsList();

            // Handlers of the old pane are detached before it is replaced or dropped, so the old
            // pane gets no further events.
            Scope.RemoveAllHandlersFor(PropertyPane);
            module.Views.RemoveHandlersFor(PropertyPane);

            if (files.HasSingle())
            {
                PropertyPane = fileViewModelFactory.Create(files.First(), DialogContext.Pane);
            }
            else
            {
                // Multiple or empty selection shows no pane.
                PropertyPane = null;
            }

            Notify(() => PropertyPane);
            OnSelectionHandled?.Invoke();
        }
    }
}
