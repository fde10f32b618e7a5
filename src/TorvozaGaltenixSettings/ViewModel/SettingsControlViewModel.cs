/*
 * Presents a set of add, edit and delete controls. It re-raises the view's three button events as
 * its own events, which have no arguments. It also exposes visibility and enabled flags for each
 * button, and every setter raises a change notification.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Frontend.WPF.ViewModel;
using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsControlViewModel : ViewModelBase<SettingsControlView>
    {
        /// <summary>
        /// These default to false, so all three buttons start disabled until the owner enables
        /// them.
        /// </summary>
        private bool isAddEnabled;
        private bool isEditEnabled;
        private bool isDeleteEnabled;

        /// <summary>
        /// These default to Visibility.Visible, the enum's zero value, so all three buttons start
        /// visible.
        /// </summary>
        private Visibility addVisibility;
        private Visibility editVisibility;
        private Visibility deleteVisibility;

        public SettingsControlViewModel(SettingsControlView view)
            : base(view)
        {
            view.Add += this.View_Add;
            view.Edit += this.View_Edit;
            view.Delete += this.View_Delete;
        }

        public event System.Action Add;
        public event System.Action Edit;
        public event System.Action Delete;

        /// <summary>
        /// The setter notifies on every assignment, even when the value does not change.
        /// </summary>
        public Visibility AddVisibility
        {
            get
            {
                return this.addVisibility;
            }
            set
            {
                this.addVisibility = value;
                this.Notify(() => AddVisibility);
            }
        }

        public Visibility EditVisibility
        {
            get
            {
                return this.editVisibility;
            }
            set
            {
                this.editVisibility = value;
                this.Notify(() => EditVisibility);
            }
        }

        public Visibility DeleteVisibility
        {
            get
            {
                return this.deleteVisibility;
            }
            set
            {
                this.deleteVisibility = value;
                this.Notify(() => DeleteVisibility);
            }
        }

        /// <summary>
        /// Like the visibility setters, this one notifies on every assignment.
        /// </summary>
        public bool IsAddEnabled
        {
            get { return this.isAddEnabled; }
            set
            {
                this.isAddEnabled = value;
                this.Notify(() => this.IsAddEnabled);
            }
        }

        public bool IsEditEnabled
        {
            get { return this.isEditEnabled; }
            set
            {
                this.isEditEnabled = value;
                this.Notify(() => this.IsEditEnabled);
            }
        }

        public bool IsDeleteEnabled
        {
            get { return this.isDeleteEnabled; }
            set
            {
                this.isDeleteEnabled = value;
                this.Notify(() => this.IsDeleteEnabled);
            }
        }

        /// <summary>
        /// The null-conditional invoke means a click with no subscriber does nothing.
        /// </summary>
        private void View_Add()
        {
            this.Add?.Invoke();
        }

        private void View_Edit()
        {
            this.Edit?.Invoke();
        }

        private void View_Delete()
        {
            this.Delete?.Invoke();
        }
    }
}
