/*
 * Dialog model for choosing an import configuration for the loaded IFC data. The constructor
 * copies the configurations from the import view model, preselects the current one, and builds
 * display text naming the IFC projects and the authoring applications in the object store. OK
 * hands the selection back to the import view model and closes. Edit opens the configuration
 * editor and reloads the list. Cancel only closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModels;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.IFCImport.Systems.ImportConfiguration;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class SelectImportConfigurationViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private MidafenImportViewModel importVM;
        private TdbImportConfiguration selectedImportConfiguration;

        public SelectImportConfigurationViewModel(MidafenImportViewModel importVM, TdbImportConfiguration currentImportConfiguration)
        {
            this.importVM = importVM;
            // This is a copy of the configuration list; Edit replaces it with a fresh copy after
            // editing.
            this.ImportConfigurations = new ObservableCollection<TdbImportConfiguration>(this.importVM.Configurations);
            this.selectedImportConfiguration = currentImportConfiguration;
            IIfcObjectStore objectStore = this.importVM.ObjectStore;

            IList<IfcProject> projectInfos = objectStore.GetAll<IfcProject>();
            // ProjectName stays null when the store holds no IfcProject.
            if (projectInfos != null && projectInfos.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < projectInfos.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }

                    // A project with a null LongName adds no text, but its separator is still
                    // written, so projects A, null, C give "A, , C".
                    if ((string)projectInfos[i].LongName != null)
                    {
                        sb.Append(projectInfos[i].LongName.ToString());
                    }
                }

                this.ProjectName = sb.ToString();
            }

            IList<IfcApplication> applicationInfos = objectStore.GetAll<IfcApplication>();
            if (applicationInfos != null && applicationInfos.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < applicationInfos.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }

                    // Application names are joined with ", " the same way. ApplicationName stays
                    // null when no IfcApplication is found.
                    sb.Append((string)applicationInfos[i].ApplicationFullName);
                }

                this.ApplicationName = sb.ToString();
            }

            this.CancelCommand = new DelegateCommand(this.Cancel);
            // OK can run only while a configuration is selected. The selection setter raises
            // CanExecuteChanged so the button state follows.
            this.OKCommand = new DelegateCommand(this.OK, this.CanOK);
            this.EditCommand = new DelegateCommand(this.Edit);
        }

        public string ApplicationName { get; private set; }

        public ObservableCollection<TdbImportConfiguration> ImportConfigurations { get; private set; }

        public TdbImportConfiguration SelectedImportConfiguration
        {
            get
            {
                return this.selectedImportConfiguration;
            }

            set
            {
                this.selectedImportConfiguration = value;
                this.OKCommand.RaiseCanExecuteChanged();
            }
        }

        public string ProjectName { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        public DelegateCommand OKCommand { get; private set; }

        public DelegateCommand EditCommand { get; private set; }

        private void Cancel(object param)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the configuration editor on the selected configuration and then lists the
        /// configurations as they are stored now.
        /// </summary>
        private void Edit(object param)
        {
            this.importVM.EditConfigurations(this.selectedImportConfiguration);
            // The property's private setter does not notify, so the explicit Notify is what makes
            // the view pick up the new collection.
            this.ImportConfigurations = new ObservableCollection<TdbImportConfiguration>(this.importVM.Configurations);
            this.Notify("ImportConfigurations");
        }

        private bool CanOK(object param)
        {
            return this.selectedImportConfiguration != null;
        }

        private void OK(object param)
        {
            this.importVM.HandleImportConfigurationSelected(this.selectedImportConfiguration);
            this.Close();
        }
    }
}
