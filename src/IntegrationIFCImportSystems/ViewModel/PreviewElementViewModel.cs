/*
 * Abstract base for elements in an import preview. Subclasses supply the label, icon, level,
 * count, enabled and inclusion state, name and context menu items, and implement
 * ChooseClassification. The base class keeps the selection flag with change notification and wires
 * ChooseClassificationCommand to that abstract method.
 */
using System.Collections.ObjectModel;
using Frontend.Infrastructure.Commands;
using Frontend.Controls.WPF.ContextMenu;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Frontend.WPF.ViewModels;

namespace Integration.IFCImport.Systems.ViewModel
{
    public abstract class PreviewElementViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private bool isSelected;

        protected PreviewElementViewModel()
        {
            // ChooseExistingCommand is not created here and stays null unless a subclass or caller
            // assigns it.
            this.ChooseClassificationCommand = new DelegateCommand(this.ChooseClassification);
        }

        public ICommand ChooseClassificationCommand
        {
            get;
            set;
        }

        public ICommand ChooseExistingCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from the abstract IsIncluded and raises no notification of its own.
        /// </summary>
        public bool IsNotIncluded => !this.IsIncluded;

        public bool IsNotAlreadyImported { get; set; }
        /// <summary>
        /// Always the negation of IsNotAlreadyImported; neither property raises change
        /// notifications.
        /// </summary>
        public bool IsAlreadyImported => !IsNotAlreadyImported;

        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                // Returns early when the value is unchanged, so no redundant notification is
                // raised.
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.Notify("IsSelected");
            }
        }

        /// <summary>
        /// Only subclasses can set this flag; IsNew below is its negation.
        /// </summary>
        public bool IsExisting { get; protected set; }

        public bool IsNew => !this.IsExisting;        

        public abstract string Label
        {
            get;
        }


        public abstract HorizontalAlignment IconHorizontalAlignment { get; }


        public abstract int ImportElementCount
        {
            get;
        }

        public abstract bool IsEnabled
        {
            get;
        }

        public abstract bool IsIncluded { get; set; }

        public abstract string Name
        {
            get; set;
        }

        public abstract int Level
        {
            get;
        }

        public abstract ImageSource Icon
        {
            get;
        }

        public abstract bool CanChooseExisting
        {
            get;
        }

        public abstract ObservableCollection<ContextMenuItemViewModel> ContextMenuItems
        {
            get;
        }

        public abstract void ChooseClassification(object param);
    }
}
